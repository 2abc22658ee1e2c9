namespace StrXls2Xml.My {
    [System.Runtime.CompilerServices.CompilerGenerated]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal sealed class MySettings : System.Configuration.ApplicationSettingsBase {
        private static MySettings defaultInstance = ((MySettings)(System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

        public static MySettings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
