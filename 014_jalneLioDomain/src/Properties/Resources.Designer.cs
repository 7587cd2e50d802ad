namespace jalneLio.Domain.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("jalneLio.Domain.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string Address_Building {
            get {
                return ResourceManager.GetString("Address_Building", resourceCulture);
            }
        }
        internal static string Address_City {
            get {
                return ResourceManager.GetString("Address_City", resourceCulture);
            }
        }
        internal static string Address_Doorphone {
            get {
                return ResourceManager.GetString("Address_Doorphone", resourceCulture);
            }
        }
        internal static string Address_Entrance {
            get {
                return ResourceManager.GetString("Address_Entrance", resourceCulture);
            }
        }
        internal static string Address_Flat {
            get {
                return ResourceManager.GetString("Address_Flat", resourceCulture);
            }
        }
        internal static string Address_Floor {
            get {
                return ResourceManager.GetString("Address_Floor", resourceCulture);
            }
        }
        internal static string Address_House {
            get {
                return ResourceManager.GetString("Address_House", resourceCulture);
            }
        }
        internal static string Address_Street {
            get {
                return ResourceManager.GetString("Address_Street", resourceCulture);
            }
        }
        internal static string CannotChangeStartDateWhenAnyGuestsIncluded {
            get {
                return ResourceManager.GetString("CannotChangeStartDateWhenAnyGuestsIncluded", resourceCulture);
            }
        }
        internal static string CannotGenerateUniqueCardNumber {
            get {
                return ResourceManager.GetString("CannotGenerateUniqueCardNumber", resourceCulture);
            }
        }
        internal static string RowNumber {
            get {
                return ResourceManager.GetString("RowNumber", resourceCulture);
            }
        }
        internal static string UrlIsNotConfigured {
            get {
                return ResourceManager.GetString("UrlIsNotConfigured", resourceCulture);
            }
        }
    }
}
