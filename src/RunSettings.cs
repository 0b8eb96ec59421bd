/*
 * RunSettings holds the settings for one run: service, placement type, spacing, end distance,
 * insulation and a fabrication service button with an int. ExecuteRun asks
 * ElementQueries.CreateService for a service built from ServiceId and ServiceButton, then stores
 * that service's name in PlacementType, so both should be set first. CanRun answers from a table
 * flag. ElementExtensions adds connector queries: a category and shape filter, a sorted pair of
 * end connectors, projections onto a line or plane, and a test of a picked vector against a pipe's
 * direction.
 */
using Autodesk.Revit.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using alleBex.Core.Revit.MultiRun;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;
using System.Reflection.Emit;

namespace alleBex
{
 /// <summary>
 /// The constructor sets ServiceId, EndDistance and IncludeInsulation from the table.
 /// PlacementType starts null, Spacing starts at 0 and ServiceButton starts at its default.
 /// </summary>
 internal class RunSettings
 {
  private int serviceId;

  private string placementType;

  private double spacing;

  private double endDistance;

  private bool includeInsulation;

  private ValueTuple<FabricationServiceButton, int> serviceButton;

  public RunSettings()
  {
   serviceId = IntConstants.GetInt(25048);
   endDistance = IntConstants.GetDouble(25052);
   includeInsulation = IntConstants.GetInt(25060) != 0;
  }

  public MultiRunActionModes ActionMode { get; set; }

  public int ServiceId
  {
   get
   {
    return serviceId;
   }

   set
   {
    serviceId = value;
   }
  }

  public string PlacementType
  {
   get
   {
    return placementType;
   }

   set
   {
    placementType = value;
   }
  }

  public double Spacing
  {
   get
   {
    return spacing;
   }

   set
   {
    spacing = value;
   }
  }

  public double EndDistance
  {
   get
   {
    return endDistance;
   }

   set
   {
    endDistance = value;
   }
  }

  public bool IncludeInsulation
  {
   get
   {
    return includeInsulation;
   }

   set
   {
    includeInsulation = value;
   }
  }

  public ValueTuple<FabricationServiceButton, int> ServiceButton
  {
   get
   {
    return serviceButton;
   }

   set
   {
    serviceButton = value;
   }
  }

  /// <summary>
  /// Because of the null-conditional operator, a null service sets PlacementType to null instead of
  /// throwing, and any earlier value is overwritten.
  /// </summary>
  public virtual void ExecuteRun(Document doc)
  {
   PlacementType = ElementQueries.CreateService(doc, ServiceId, ServiceButton, (ToggleState)IntConstants.GetInt(25040))?.Name;
  }

  public virtual bool CanRun()
  {
   return IntConstants.GetInt(25044) != 0;
  }
 }

 static partial class ElementExtensions
 {
  /// <summary>
  /// Invalid elements and the four excluded categories (pipe insulation, pipe curve insulation,
  /// wires and electrical circuits) get one table flag. Elements in validCategories, when
  /// excludeElbowFittings is set and the connector count matches, go through the shape check. Every
  /// other element gets another flag.
  /// </summary>
  internal static bool HasConnectorInCategories(this Element pipe, IEnumerable<BuiltInCategory> validCategories, bool excludeElbowFittings = false, XYZ direction = null)
  {
   if (!ElementQueries.IsInvalid(pipe) && ElementQueries.GetCategory(pipe) != BuiltInCategory.OST_PipeInsulations && ElementQueries.GetCategory(pipe) != BuiltInCategory.OST_PipeCurveInsulation && ElementQueries.GetCategory(pipe) != BuiltInCategory.OST_Wire && ElementQueries.GetCategory(pipe) != BuiltInCategory.OST_ElectricalCircuit)
   {
    if (excludeElbowFittings && validCategories.Contains(ElementQueries.GetCategory(pipe)))
    {
     Connector[] connectors = ElementQueries.GetConnectors(pipe).ToArray();
     if (connectors != null && connectors.Length == IntConstants.GetInt(25064))
     {
      // Without a direction, the connector-count match alone decides the result.
      if (direction != null)
      {
       // Parallel and antiparallel both pass, so which connector is subtracted from which does not
       // change the result.
       return ElementQueries.IsParallelOrAntiParallel(connectors[IntConstants.GetInt(25068)].Origin - connectors[IntConstants.GetInt(25072)].Origin, direction, IntConstants.GetDouble(25076));
      }

      return IntConstants.GetInt(25084) != 0;
     }
    }

    return IntConstants.GetInt(25088) != 0;
   }

   return IntConstants.GetInt(25092) != 0;
  }

  /// <summary>
  /// Sorting by connector Id gives the same pair in the same order however the connectors were
  /// enumerated.
  /// </summary>
  internal static (Connector first, Connector second) GetEndConnectors(this Element pipe)
  {
   IEnumerable<Connector> connectors = ElementQueries.GetConnectors(pipe);
   // The delegate is created once and kept in a static field so later calls reuse it; if two
   // threads race, each creates an equivalent delegate over the same method.
   Func<Connector, int> sortKey = ConnectorComparers.cachedSortKey;
   if (sortKey == null)
   {
    sortKey = new Func<Connector, int>(ConnectorComparers.Instance.GetSortKey);
    ConnectorComparers.cachedSortKey = sortKey;
   }

   Connector[] sorted = connectors.OrderBy(sortKey).ToArray();
   // With no connectors, both results stay null. If the count does not exceed the table value,
   // second stays null.
   Connector first = null;
   Connector second = null;
   if (sorted.Length != 0)
   {
    first = sorted[IntConstants.GetInt(25096)];
    if (sorted.Length > IntConstants.GetInt(25100))
    {
     second = sorted[IntConstants.GetInt(25104)];
    }
   }

   return (first, second);
  }

  /// <summary>
  /// Returns the curve parameter of the point on line closest to p, not a distance.
  /// </summary>
  internal static double GetProjectedLength(this Line line, XYZ p)
  {
   return line.Project(p).Parameter;
  }

  internal static double GetPlaneU(this Plane plane, XYZ point)
  {
   UV projection = default;
   double distance = default;
   // Project fills both projection and distance; only U is returned.
   plane.Project(point, out projection, out distance);
   return projection.U;
  }

  /// <summary>
  /// Only an element with the table's connector count and neither connector connected goes on to
  /// the direction tests; pickedPoint is used as a vector, not a position.
  /// </summary>
  internal static bool IsNearEndConnector(this Element pipe, XYZ pickedPoint)
  {
   Connector[] connectors = ElementQueries.GetConnectors(pipe).ToArray();
   if (connectors.Length != IntConstants.GetInt(25140) || (ElementQueries.IsConnected(connectors[IntConstants.GetInt(25144)]) || ElementQueries.IsConnected(connectors[IntConstants.GetInt(25148)])))
   {
    return IntConstants.GetInt(25152) != 0;
   }

   XYZ direction = connectors[IntConstants.GetInt(25156)].Origin - connectors[IntConstants.GetInt(25160)].Origin;
   if (ElementQueries.IsParallelOrAntiParallel(direction, pickedPoint, IntConstants.GetDouble(25164)))
   {
    return IntConstants.GetInt(25172) != 0;
   }

   // A near-zero cross product Z means the two vectors are parallel in plan view. For example,
   // direction (1,0,0) and pickedPoint (2,0,5) are not parallel in 3D, but the cross product Z is
   // 1·0 − 0·2 = 0, so the result is true.
   return Math.Abs(pickedPoint.CrossProduct(direction).Z) < IntConstants.GetDouble(25176);
  }

  [Serializable]
  internal sealed class ConnectorComparers
  {
   public static Func<Connector, int> cachedSortKey;

   public static readonly ConnectorComparers Instance = new ConnectorComparers();

   public ConnectorComparers()
   {
   }

   /// <summary>
   /// The key is the connector's Id, so ascending order follows Id numbering.
   /// </summary>
   internal int GetSortKey(Connector connector)
   {
    return connector.Id;
   }
  }
 }
}
