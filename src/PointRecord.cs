namespace alleBex
{
    /// <summary>A survey point's record: its coordinates and the values that name and describe it.</summary>
    internal class PointRecord
    {
        /// <summary>The point's X coordinate.</summary>
        public double X { get; set; }

        /// <summary>The point's Y coordinate.</summary>
        public double Y { get; set; }

        /// <summary>The point's Z coordinate.</summary>
        public double Z { get; set; }

        /// <summary>The point's number, by which it is identified.</summary>
        public string Number { get; set; }

        /// <summary>The point's layer.</summary>
        public string Layer { get; set; }

        /// <summary>The point's description.</summary>
        public string Description { get; set; }
    }
}
