/*
 * Exposes a set of localized text labels as static properties, all read through one
 * ResourceManager that is created on first use and bound to this class's assembly. Each label
 * property turns a fixed number into a resource name with ResourceStrings.GetString, then asks the
 * shared manager for that name in the culture held by Culture. The manager and the culture live in
 * static fields, so one assignment to Culture changes the language of every label on its next
 * read. No call order is required, because the manager builds itself the first time any property
 * needs it.
 */
using alleBex;

#pragma warning disable 1591

namespace alleBex
{
    /// <summary>
    /// All members are static and the constructor does nothing, so callers read the properties on
    /// the type itself rather than on an instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class LocalizedLabels
    {
        
        /// <summary>
        /// Shared by every label property. It is null until ResourceManager is first read and
        /// afterwards holds the instance built there.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Passed to every lookup. When it is null, ResourceManager.GetString uses the current
        /// thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LocalizedLabels()
        {
        }
        
        /// <summary>
        /// The EditorBrowsable attribute hides this from ordinary IntelliSense listings but leaves
        /// it callable, so other code can look up resource names that have no property here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // ReferenceEquals compares references only, so no equality operator takes part in
                // the null test.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // Built from a key and the assembly of this class. Later reads skip this
                    // and reuse the cached instance.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceStrings.GetString(201866), typeof(LocalizedLabels).Assembly);
                    resourceMan = temp;
                }
                // Constructing the manager loads no resources. A missing resource set only shows
                // up, as an exception, when a string is first requested.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Static override for the language of every label below. Any caller that sets it affects
        /// all later reads from every other caller.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Accepts null, which restores the lookup in the current UI culture.
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string Angle_Tolerance
        {
            get
            {
                // Each read performs a fresh lookup through ResourceManager above. Nothing is
                // cached per string, so a change to Culture applies on the next read.
                return ResourceManager.GetString(ResourceStrings.GetString(201951), resourceCulture);
            }
        }
        
        internal static string Bend
        {
            get
            {
                // Follows the same form as every label: the number is mapped to a resource name,
                // then looked up. If the set has no entry under that name, GetString returns null
                // rather than throwing.
                return ResourceManager.GetString(ResourceStrings.GetString(201982), resourceCulture);
            }
        }
        
        internal static string Direction_Change
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(201991), resourceCulture);
            }
        }
        
        internal static string Ductboard
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202024), resourceCulture);
            }
        }
        
        internal static string Electrical
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202043), resourceCulture);
            }
        }
        
        internal static string End_of_Line
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202064), resourceCulture);
            }
        }
        
        internal static string Equipment
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202087), resourceCulture);
            }
        }
        
        internal static string Fitting
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202106), resourceCulture);
            }
        }
        
        internal static string In_Line
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202121), resourceCulture);
            }
        }
        
        internal static string InternalLogConfig
        {
            get
            {
                // Goes through the same culture-dependent lookup as the display labels, so its
                // text can also change with Culture.
                return ResourceManager.GetString(ResourceStrings.GetString(202136), resourceCulture);
            }
        }
        
        internal static string Offset
        {
            get
            {
                // Its key number sits apart from those of the surrounding properties, as
                // Pipework's does, but the lookup itself is the same.
                return ResourceManager.GetString(ResourceStrings.GetString(113618), resourceCulture);
            }
        }
        
        internal static string Oval
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202171), resourceCulture);
            }
        }
        
        internal static string Pipework
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(200079), resourceCulture);
            }
        }
        
        internal static string Ptrap
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202180), resourceCulture);
            }
        }
        
        internal static string Rectangular
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202191), resourceCulture);
            }
        }
        
        internal static string Round
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202214), resourceCulture);
            }
        }
        
        internal static string Shape_Change
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202225), resourceCulture);
            }
        }
        
        internal static string Standard
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202250), resourceCulture);
            }
        }
        
        internal static string Straight
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202267), resourceCulture);
            }
        }
        
        internal static string Structure
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202284), resourceCulture);
            }
        }
        
        internal static string Support
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202303), resourceCulture);
            }
        }
        
        internal static string Tee
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202318), resourceCulture);
            }
        }
        
        internal static string Transition
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202325), resourceCulture);
            }
        }
        
        internal static string Valve
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202346), resourceCulture);
            }
        }
        
        internal static string Weld
        {
            get
            {
                return ResourceManager.GetString(ResourceStrings.GetString(202357), resourceCulture);
            }
        }
        
        internal static string Wye
        {
            get
            {
                // To add a label, add a resource entry under the name its key maps to and a
                // property of this same form.
                return ResourceManager.GetString(ResourceStrings.GetString(202366), resourceCulture);
            }
        }
    }
}
