/*
 * Holds one parameter's binding settings: group, name, spec type, visibility and the categories it
 * is limited to. TryApplyToCategories turns a null category list into an empty one.
 * ContainsCategory then searches a non-empty list for the category and answers an empty one with a
 * constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    /// Mutable holder whose properties wrap backing fields with no validation.
    /// </summary>
    internal class ParameterBindingEntry
    {
        private string groupName;

        private string parameterName;

        private ParameterSpec type;

        private bool visible;

        private IEnumerable<BuiltInCategory> limitToCategories;

        public ParameterBindingEntry()
        {
        }

        public string GroupName
        {
            get
            {
                return this.groupName;
            }
            set
            {
                this.groupName = value;
            }
        }

        public string ParameterName
        {
            get
            {
                return this.parameterName;
            }
            set
            {
                this.parameterName = value;
            }
        }

        public ParameterSpec Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }

        public IEnumerable<BuiltInCategory> LimitToCategories
        {
            get
            {
                return this.limitToCategories;
            }
            set
            {
                this.limitToCategories = value;
            }
        }

        /// <summary>
        /// Call this before ContainsCategory, which calls Any on LimitToCategories and would throw
        /// on null.
        /// </summary>
        internal bool TryApplyToCategories()
        {
            IEnumerable<BuiltInCategory> collection = LimitToCategories;
            if (collection == null)
            {
                collection = Array.Empty<BuiltInCategory>();
            }
            // Storing the empty array back means later reads see an empty sequence instead of
            // null.
            LimitToCategories = collection;
            // Success means whether the list read back has any item, compared with the expected
            // constant.
            return Convert.ToInt32(LimitToCategories.Any()) == IntConstants.Get(60632);
        }

        internal bool ContainsCategory(BuiltInCategory category)
        {
            // A list with items answers by membership; an empty list skips the search and returns
            // a fixed result.
            if (LimitToCategories.Any())
            {
                return LimitToCategories.Contains(category);
            }
            return IntConstants.Get(60636) != 0;
        }
    }
}
