using alleBex;

#pragma warning disable 1591

namespace alleBex
{
    /// <summary>
    /// Exposes the localized labels as static properties. Every property looks its text up by key
    /// with resourceCulture, so all members share one culture setting.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class ResourceStrings2
    {
        
        /// <summary>
        /// Stays null until ResourceManager is first read. From then on that same instance is
        /// returned.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null unless Culture is set. It is handed unchanged to every lookup below.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Carries no state. All members are static, so an instance is never needed to read a
        /// label.
        /// </summary>
        internal ResourceStrings2()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Built lazily and without a lock. Concurrent first reads can each build an
                // instance, and the last assignment is the one kept.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // Built from a key and a type handle taken from the settings entry. Later
                    // reads skip this and reuse the cached instance.
                    global::System.Resources.ResourceManager temp = ResourceManagerFactory.ecbcfeac134f8c2a5d307ebd71686654fc0(ResourceStrings.GetString(201866), StaticHolder462.ec572926f8685387fe5338aa574159d7270(SingletonHolder355.Invoke(SettingsEntryTypeProvider.GetSettingsEntryHandle())));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Setting this changes the culture for every later property read across the add-in.
        /// Strings already returned keep the text they had.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string Angle_Tolerance
        {
            get
            {
                // Each read performs a fresh lookup through the provider rather than through the
                // cached ResourceManager above. Nothing is cached per string, so a change to
                // Culture applies on the next read.
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(201951), resourceCulture);
            }
        }
        
        internal static string Bend
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(201982), resourceCulture);
            }
        }
        
        internal static string Direction_Change
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(201991), resourceCulture);
            }
        }
        
        internal static string Ductboard
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202024), resourceCulture);
            }
        }
        
        internal static string Electrical
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202043), resourceCulture);
            }
        }
        
        internal static string End_of_Line
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202064), resourceCulture);
            }
        }
        
        internal static string Equipment
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202087), resourceCulture);
            }
        }
        
        internal static string Fitting
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202106), resourceCulture);
            }
        }
        
        internal static string In_Line
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202121), resourceCulture);
            }
        }
        
        /// <summary>
        /// Read through the same culture-aware lookup as the part-kind labels. A culture set
        /// through Culture therefore also affects this value.
        /// </summary>
        internal static string InternalLogConfig
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202136), resourceCulture);
            }
        }
        
        internal static string Offset
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(113618), resourceCulture);
            }
        }
        
        internal static string Oval
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202171), resourceCulture);
            }
        }
        
        internal static string Pipework
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(200079), resourceCulture);
            }
        }
        
        internal static string Ptrap
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202180), resourceCulture);
            }
        }
        
        internal static string Rectangular
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202191), resourceCulture);
            }
        }
        
        internal static string Round
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202214), resourceCulture);
            }
        }
        
        internal static string Shape_Change
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202225), resourceCulture);
            }
        }
        
        internal static string Standard
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202250), resourceCulture);
            }
        }
        
        internal static string Straight
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202267), resourceCulture);
            }
        }
        
        internal static string Structure
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202284), resourceCulture);
            }
        }
        
        internal static string Support
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202303), resourceCulture);
            }
        }
        
        internal static string Tee
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202318), resourceCulture);
            }
        }
        
        internal static string Transition
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202325), resourceCulture);
            }
        }
        
        internal static string Valve
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202346), resourceCulture);
            }
        }
        
        internal static string Weld
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202357), resourceCulture);
            }
        }
        
        internal static string Wye
        {
            get
            {
                return BristleHolder.ec572926f8685387fe5338aa574159d7270(ResourceManagerProvider.ecbcfeac134f8c2a5d307ebd71686654fc0(), ResourceStrings.GetString(202366), resourceCulture);
            }
        }
    }
}
