/*
 * Helper classes hold the state and predicates used to filter, match, project and extend pipe
 * segments, each working on ConnectedElement values. Each helper keeps its inputs in fields
 * (start, line, plane, owner, referenceLine, element), and a caller must set them before calling
 * its method, or the method throws on a null reference. IntersectionFilter and LineMatchFilter
 * give yes/no answers, PlaneDistanceProjector turns a pipe into a pipe and coordinate pair, and
 * ConnectorPairFinder extends a segment through the owner's LocationValidatorObj. A flags enum and
 * several auto-layout structs hold small bundles of data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;

namespace alleBex
{
 abstract partial class ConnectorHelpers
 {
  private sealed partial class IntersectionFilter
  {
   /// <summary>
   /// For the start element the answer is a fixed table flag; for any other pipe, its point is
   /// projected onto line, and the pipe counts only if that projection distance is below a table
   /// threshold.
   /// </summary>
   internal bool Intersects(ConnectedElement pipe)
   {
    // The start element is recognised by element Id, not by object reference.
    bool isStartElement = pipe.element.Id == start.element.Id;
    IntersectionResult projection = line.Project(pipe.point);
    if (!isStartElement)
    {
     return projection.Distance < IntConstants.GetDouble(91192);
    }

    return IntConstants.GetInt(91200) != 0;
   }
  }

  private sealed class LineMatchFilter
  {
   public ConnectedElement start;

   public Predicate<ConnectedElement> matchPredicate;

   public LineMatchFilter()
   {
   }

   /// <summary>
   /// True only when the pipe shares start's element Id.
   /// </summary>
   internal bool Matches(ConnectedElement pipe)
   {
    return pipe.element.Id == start.element.Id;
   }
  }

  private sealed class PlaneDistanceProjector
  {
   public Plane plane;

   public PlaneDistanceProjector()
   {
   }

   /// <summary>
   /// The second item is the U coordinate from GetPlaneU, that is, the position along the plane's
   /// first axis.
   /// </summary>
   internal (ConnectedElement pipe, double distance) ProjectWithDistance(ConnectedElement pipe)
   {
    return (pipe, ElementExtensions.GetPlaneU(plane, pipe.point));
   }
  }

  private sealed class ConnectorPairFinder
  {
   public Element element;

   public ConnectorHelpers owner;

   public Line referenceLine;

   public ConnectorPairFinder()
   {
   }

   internal bool IsOwnElement(ElementId id)
   {
    return id == element.Id;
   }

   /// <summary>
   /// An unbound line through referenceLine's origin and direction lets the extension go past the
   /// reference segment's ends.
   /// </summary>
   internal bool TryFindConnectorPair(Element segment, Connector connector0, Connector connector1, out ConnectedElement pipe)
   {
    if (ElementExtensions.IsSupportedSegment(segment))
    {
     pipe = owner.LocationValidatorObj.Extend(Line.CreateUnbound(referenceLine.Origin, referenceLine.Direction), new ConnectedElement(segment, connector0, connector1), connector1, IntConstants.GetInt(91204), IntConstants.GetInt(91208) != 0);
     // The extended flag is turned into 0 or 1 and compared with the table value.
     return (pipe.extended ? 1 : 0) == IntConstants.GetInt(91212);
    }

    // Unsupported segments give a null pipe, and the result comes from a table flag alone.
    pipe = null;
    return IntConstants.GetInt(91216) != 0;
   }
  }

  /// <summary>
  /// The values are distinct powers of two, so options combine with bitwise OR, and None means no
  /// option is set.
  /// </summary>
  [Flags]
  internal enum PlacementOptions
  {
   None = 0,
   FirstOption = 1,
   SecondOption = 2,
   ThirdOption = 4,
   FourthOption = 8
  }

  /// <summary>
  /// Auto layout lets the runtime reorder fields, so these structs cannot be marshalled to
  /// unmanaged code.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  private struct RouteEntry
  {
   public RouteKey entryKey;

   public ConnectorHelpers entryOwner;
  }

  [StructLayout(LayoutKind.Auto)]
  private struct ProjectionResult
  {
   public UV uv;
  }

  [StructLayout(LayoutKind.Auto)]
  private struct SegmentGroups
  {
   public ConnectorHelpers groupOwner;

   public List<List<ConnectedElement>> segmentLists;
  }

  [StructLayout(LayoutKind.Auto)]
  private struct LoopBuffer
  {
   public List<ConnectedElement> points;
  }
 }
}
