namespace alleBex.Core.Revit.RunAlignment
{
    /// <summary>Which height of a run the elevation alignment matches.</summary>
    public enum AlignmentType
    {
        Center = 0,
        Bottom = 1
    }

    /// <summary>What the runs are aligned to.</summary>
    public enum AlignmentBasis
    {
        /// <summary>The reference run, picked first.</summary>
        Reference = 0,

        /// <summary>A horizontal edge, picked each round.</summary>
        Edge = 1,

        /// <summary>The offset from the reference's level.</summary>
        Offset = 2,

        /// <summary>A reference plane, picked once.</summary>
        Plane = 3
    }

    /// <summary>How the runs are spaced apart.</summary>
    public enum SpacingType
    {
        /// <summary>One centre-to-centre distance for all runs.</summary>
        CommonSpacing = 0,

        /// <summary>The trade's centre-to-centre distance for the two sizes, padded and rounded up.</summary>
        CenterToCenter = 1,

        /// <summary>One gap between the runs' outsides, rounded up centre to centre.</summary>
        EdgeToEdge = 2
    }
}
