/*
 * Wraps a Revit element so its level reference and its offset from that level can be read and
 * rewritten together. Construction picks a level parameter and an offset parameter from the
 * element's category. It then resolves the current level and records the offset and the absolute
 * elevation (level elevation plus offset). UpdateData later treats that absolute elevation as
 * fixed, chooses a level, recomputes the offset to match and writes both parameters back to the
 * element.
 */
namespace alleBex
{
    using System.Linq;
    using __Revit_API_Wrapper.Core.Extension;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.DB.Structure;
    using alleBex.Core.Revit.AssignLevel;

    internal class ElementLevelOffset
    {
        #region Fields

        private Element element;
        private Level level;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Resolves the id through the document and then runs the same initialization as the
        /// element constructor.
        /// </summary>
        public ElementLevelOffset(Document doc, ElementId posId)
            : this(doc.GetElement(posId))
        {
        }

        public ElementLevelOffset(Element element)
        {
            // The element must be assigned before InitializeElement runs, because initialization
            // reads its category and parameters.
            this.Element = element;
            this.InitializeElement();
        }

        #endregion Constructors

        #region Properties

        public Element Element
        {
            get => this.element;
            set => this.element = value;
        }

        public Level Level
        {
            get => this.level;
            set => this.level = value;
        }

        /// <summary>
        /// Offset of the element relative to Level, in the units returned by Parameter.AsDouble.
        /// </summary>
        public double OffsetFromLevel { get; set; }
        /// <summary>
        /// Absolute elevation: Level.Elevation plus OffsetFromLevel. UpdateData keeps this value
        /// and derives the offset from it, so setting it before UpdateData moves the element.
        /// </summary>
        public double OffsetFromGround { get; set; }

        public BuiltInParameter LevelParam { get; private set; }

        public BuiltInParameter OffsetParam { get; private set; }

        /// <summary>
        /// Counts as linked when the element has the offset parameter and that parameter's
        /// definition is not internal or is shown.
        /// </summary>
        public bool IsLevelLinked
            => this.Element.GetParameter(this.OffsetParam) is Parameter offset && (offset.Definition is InternalDefinition def ? def.Visible : true);

        /// <summary>
        /// When true, the OffsetFromLevel option in UpdateData keeps the current level and only
        /// recomputes the offset.
        /// </summary>
        public bool TransformToZero { get; set; }

        /// <summary>
        /// True when the element's category matches one of two stored category codes. UpdateData
        /// uses it to handle a specific offset value.
        /// </summary>
        private bool ShouldSetToInstance
        {
            get
            {
                var baseCategory = (BuiltInCategory)this.Element.Category.Id.IntegerValue;
                BuiltInCategory[] clientCategories = new BuiltInCategory[2];
                clientCategories[0] = (BuiltInCategory)IntConstants.GetInt32(37592);
                clientCategories[1] = (BuiltInCategory)IntConstants.GetInt32(37600);

                return baseCategory.IsClientCategory(clientCategories);
            }
        }

        /// <summary>
        /// Same category test as ShouldSetToInstance, but against a different pair of stored codes.
        /// </summary>
        public bool IsOffsetBasedCategory
        {
            get
            {
                var baseCategory = (BuiltInCategory)this.Element.Category.Id.IntegerValue;
                BuiltInCategory[] clientCategories = new BuiltInCategory[2];

                clientCategories[0] = (BuiltInCategory)IntConstants.GetInt32(37612);
                clientCategories[1] = (BuiltInCategory)IntConstants.GetInt32(37620);

                return baseCategory.IsClientCategory(clientCategories);
            }
        }

        /// <summary>
        /// When true, UpdateData returns without touching the element.
        /// </summary>
        public bool IsLevelAndOffsetReadOnly { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Maps the category to a level/offset parameter pair. Categories not matched by any branch
        /// fall through to a default pair.
        /// </summary>
        private void InitializeElement()
        {
            var category = this.Element.Category.Id.IntegerValue;

            if (category == IntConstants.GetInt32(37676) || category == IntConstants.GetInt32(37688))
            {
                this.LevelParam = (BuiltInParameter)IntConstants.GetInt32(37700);
                this.OffsetParam = (BuiltInParameter)IntConstants.GetInt32(37704);
            }
            else if (category == IntConstants.GetInt32(37684))
            {
                this.LevelParam = (BuiltInParameter)IntConstants.GetInt32(37708);
                this.OffsetParam = (BuiltInParameter)IntConstants.GetInt32(37712);
            }
            else if (category == IntConstants.GetInt32(37632) || category == IntConstants.GetInt32(37636) || category == IntConstants.GetInt32(37640))
            {
                this.LevelParam = (BuiltInParameter)IntConstants.GetInt32(37716);
                this.OffsetParam = (BuiltInParameter)IntConstants.GetInt32(37720);
            }
            else if (category == IntConstants.GetInt32(37648) || category == IntConstants.GetInt32(37652)
                || category == IntConstants.GetInt32(37656) || category == IntConstants.GetInt32(37660)
                || category == IntConstants.GetInt32(37668) || category == IntConstants.GetInt32(37672))
            {
                this.LevelParam = (BuiltInParameter)IntConstants.GetInt32(37724);
                this.OffsetParam = (BuiltInParameter)IntConstants.GetInt32(37728);
            }
            else if (category == IntConstants.GetInt32(37692) || category == IntConstants.GetInt32(37696))
            {
                this.LevelParam = (BuiltInParameter)IntConstants.GetInt32(37732);
                this.OffsetParam = (BuiltInParameter)IntConstants.GetInt32(37736);
            }
            else
            {
                this.LevelParam = (BuiltInParameter)IntConstants.GetInt32(37740);
                this.OffsetParam = (BuiltInParameter)IntConstants.GetInt32(37744);
            }

            // Elements without a linked offset keep a null Level and zero offsets. UpdateData also
            // returns early for them.
            if (!this.IsLevelLinked)
            {
                return;
            }

            var doc = Element.Document;
            // Passes every level with its elevation, plus the level currently referenced by
            // LevelParam, to GetElementByElevation. The Level of its result becomes the tracked
            // level.
            var level = doc.GetElementsOfType<Level>().Select(l => (Level: l, Elevation: l.Elevation)).GetElementByElevation(this.Element.GetParameter(this.LevelParam).AsElementId().ToElement<Level>()).Level;
            this.Level = level;
            this.OffsetFromLevel = this.Element.GetParameter(this.OffsetParam).AsDouble();
            // Example: level at 10.0 with offset 2.5 gives an absolute elevation of 12.5.
            this.OffsetFromGround = level.Elevation + this.OffsetFromLevel;
        }

        internal void UpdateData(AssignLevelSelectionOptions elementSelectionOption)
        {
            if (this.IsLevelAndOffsetReadOnly || this.Element == null || !this.IsLevelLinked)
            {
                return;
            }

            switch (elementSelectionOption)
            {
                case AssignLevelSelectionOptions.OffsetFromLevel:
                    if (this.TransformToZero)
                    {
                        var tempLevel = this.OffsetFromGround;
                        this.OffsetFromLevel = tempLevel - this.Level.Elevation;
                    }
                    else
                    {
                        // Selects the highest level whose elevation is at or below the absolute
                        // elevation. Example: with levels at 0, 10 and 12 and an elevation of
                        // 12.5, this picks 12, giving offset 0.5.
                        var mostSuitableLevelOriginalElevation = this.Element.Document.GetElementsOfType<Level>().Select(l => (Level: l, Elevation: l.Elevation)).Where(e => e.Elevation <= this.OffsetFromGround).OrderBy(e => e.Elevation).DefaultIfEmpty((null, 0)).LastOrDefault();

                        if (mostSuitableLevelOriginalElevation.Level == null)
                        {
                            // Used when no level lies at or below the elevation, so the lowest
                            // level is taken and the offset becomes negative. First assumes the
                            // document has at least one level.
                            mostSuitableLevelOriginalElevation = this.Element.Document.GetElementsOfType<Level>().Select(l => (Level: l, Elevation: l.Elevation)).OrderBy(e => e.Elevation).First();
                        }

                        this.Level = mostSuitableLevelOriginalElevation.Level;
                    }

                    break;
            }

            // Runs for every option. Options other than OffsetFromLevel keep the level and only
            // recompute the offset from the absolute elevation.
            this.OffsetFromLevel = this.OffsetFromGround - this.Level.Elevation;

            this.Element.GetParameter(this.LevelParam).Set(this.Level.Id);

            // Compares the offset to a stored constant. For ShouldSetToInstance categories, it
            // sets the read-only flag from a stored value and replaces the offset with another
            // stored value. If the flag comes out true, later calls return early.
            if (this.OffsetFromLevel == IntConstants.GetDouble(37768))
            {
                if (this.ShouldSetToInstance)
                {
                    this.IsLevelAndOffsetReadOnly = IntConstants.GetInt32(37776) != 0;
                    this.OffsetFromLevel = IntConstants.GetDouble(37780);
                }
            }

            // Writes the offset only when it differs from the element's current value.
            if (this.Element.GetParameter(this.OffsetParam).AsDouble() != this.OffsetFromLevel)
            {
                this.Element.GetParameter(this.OffsetParam).Set(this.OffsetFromLevel);
            }
        }

        #endregion Methods
    }
}
