namespace FenroLia.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenroLia.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AppDeftTitle {
            get {
                return ResourceManager.GetString("AppDeftTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon AppIcon {
            get {
                object obj = ResourceManager.GetObject("AppIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string ContactTel {
            get {
                return ResourceManager.GetString("ContactTel", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ImageLists16x16 {
            get {
                object obj = ResourceManager.GetObject("ImageLists16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ImageLists32x32 {
            get {
                object obj = ResourceManager.GetObject("ImageLists32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LCName {
            get {
                return ResourceManager.GetString("LCName", resourceCulture);
            }
        }
        
        internal static string MSLC {
            get {
                return ResourceManager.GetString("MSLC", resourceCulture);
            }
        }
        
        internal static string NAGStr1 {
            get {
                return ResourceManager.GetString("NAGStr1", resourceCulture);
            }
        }
        
        internal static string NAGStr2 {
            get {
                return ResourceManager.GetString("NAGStr2", resourceCulture);
            }
        }
        
        internal static string NAGStr3 {
            get {
                return ResourceManager.GetString("NAGStr3", resourceCulture);
            }
        }
        
        internal static string NAGStr4 {
            get {
                return ResourceManager.GetString("NAGStr4", resourceCulture);
            }
        }
        
        internal static string NAGTitle {
            get {
                return ResourceManager.GetString("NAGTitle", resourceCulture);
            }
        }
        
        internal static string OICQ {
            get {
                return ResourceManager.GetString("OICQ", resourceCulture);
            }
        }
        
        internal static string SoftwareOwner {
            get {
                return ResourceManager.GetString("SoftwareOwner", resourceCulture);
            }
        }
    }
}
