/*
 * Exposes a settable TimeSpan delay that implementing types must provide.
 */
using System;

namespace alleBex
{
    internal interface IDelayable
    {
        #region Properties
        TimeSpan Delay { get; set; }
        #endregion
    }
}
