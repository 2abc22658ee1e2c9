namespace StrXls2Xml.My {
    [System.Diagnostics.DebuggerNonUserCode]
    [Microsoft.VisualBasic.HideModuleName]
    [Microsoft.VisualBasic.CompilerServices.StandardModule]
    internal sealed class MySettingsProperty {
        [System.ComponentModel.Design.HelpKeyword("My.Settings")]
        internal static StrXls2Xml.My.MySettings Settings {
            get {
                return ((StrXls2Xml.My.MySettings)(StrXls2Xml.My.MySettings.Default));
            }
        }
    }
}
