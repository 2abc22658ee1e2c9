namespace RCHostManaged.Properties {
    /// <summary>
    ///   The toolbar bitmaps of the target manager dialog, read from Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("RCHostManaged.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap export {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("export"))); }
        }
        
        internal static System.Drawing.Bitmap import {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("import"))); }
        }
        
        internal static System.Drawing.Bitmap target_add {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("target_add"))); }
        }
        
        internal static System.Drawing.Bitmap target_delete {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("target_delete"))); }
        }
    }
}
