/*
 * Holds the sizes for one sleeve placement as a mutable value type: three buffers and three
 * calculated dimensions next to the SleeveInstance they belong to. Because it is a struct,
 * assigning it or passing it copies every field, so setting a property on a copy leaves the
 * original unchanged.
 */
namespace alleBex
{
    internal struct SleeveDimensions
    {
        /// <summary>
        /// Chaining to this() zero-initialises the struct before the auto-property setters run. The
        /// default value has a null Placement and all six numbers at 0.
        /// </summary>
        public SleeveDimensions(SleeveInstance placement, double lengthBuffer, double widthBuffer, double heightBuffer,
            double calculatedWidth, double calculatedDepth, double calculatedRadius) : this()
        {
            Placement = placement;
            LengthBuffer = lengthBuffer;
            WidthBuffer = widthBuffer;
            HeightBuffer = heightBuffer;
            CalculatedWidth = calculatedWidth;
            CalculatedDepth = calculatedDepth;
            CalculatedRadius = calculatedRadius;
        }

        public SleeveInstance Placement { get; set; }

        public double LengthBuffer { get; set; }

        public double WidthBuffer { get; set; }

        public double HeightBuffer { get; set; }

        public double CalculatedWidth { get; set; }

        public double CalculatedDepth { get; set; }

        public double CalculatedRadius { get; set; }

        /// <summary>
        /// Lets callers write var (p, lb, wb, hb, w, d, r) = dims; the outputs follow the
        /// constructor's parameter order.
        /// </summary>
        public void Deconstruct(out SleeveInstance placement, out double lengthBuffer, out double widthBuffer,
            out double heightBuffer, out double calculatedWidth, out double calculatedDepth, out double calculatedRadius)
        {
            placement = Placement;
            lengthBuffer = LengthBuffer;
            widthBuffer = WidthBuffer;
            heightBuffer = HeightBuffer;
            calculatedWidth = CalculatedWidth;
            calculatedDepth = CalculatedDepth;
            calculatedRadius = CalculatedRadius;
        }
    }
}
