using System;
using alleBex.Core.Revit.UI;
using alleBex.Core.Revit.Utility;
using System.Xml.Serialization;

namespace alleBex.Core.Revit.Shortcuts
{
    [Serializable]
    public class UserShortcut : IStatusInfoProvider
    {
        [NonSerialized]
        private readonly ChangeTracker _statusInfo;

        public UserShortcut()
        {
            // The check runs inside the delegate, so it reads FilePath each time it is invoked
            // rather than once at construction. A null FilePath makes File.Exists return false,
            // which yields the not-found message. A null result means the file exists.
            _statusInfo = new ChangeTracker(
                true,
                () =>
                {
                    if (System.IO.File.Exists(FilePath))
                    {
                        return null;
                    }
                    return Strings.Shortcuts_Form_NotFound;
                });
        }

        public int Order { get; set; }
        public string DisplayName { get; set; } = "";
        public string IconPathValue { get; set; } = "";
        
        /// <summary>
        /// XmlIgnore keeps only IconPathValue in the XML, and this wrapper converts to and from
        /// that stored string.
        /// </summary>
        [XmlIgnore]
        [HideFromGrid]
        public string IconPath
        {
            get => IconPathValue.ToNullIfEmpty();
            set => IconPathValue = value.NullToEmpty();
        }

        public string FilePathValue { get; set; } = "";
 
        /// <summary>
        /// Like IconPath, this is ignored by XML serialization, so FilePathValue is what gets
        /// written and read.
        /// </summary>
        [HideFromGrid]
        [XmlIgnore]
        public string FilePath
        {
            get => FilePathValue.ToNullIfEmpty();
            set => FilePathValue = value.NullToEmpty();
        }


        [XmlIgnore]
        [HideFromGrid]
        public ChangeTracker StatusInfo => _statusInfo;

    }
}
