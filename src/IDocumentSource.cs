/*
 * Contract for a document that exposes a title, path and content stream, a Save method and a
 * replaceable save callback.
 */
using System;
using System.IO;

namespace alleBex
{
    internal interface IDocumentSource
    {
        string Title { get; }

        Stream Content { get; }

        Action SaveToRevit { get; set; }

        void Save();

        string Path { get; }
    }
}
