namespace StrXls2Xml.My {
    [System.Diagnostics.DebuggerNonUserCode]
    [Microsoft.VisualBasic.HideModuleName]
    [Microsoft.VisualBasic.CompilerServices.StandardModule]
    internal sealed class MySettingsProperty {
        [System.ComponentModel.Design.HelpKeyword("My.Settings")]
        internal static global::StrXls2Xml.My.MySettings Settings {
            get {
                return ((global::StrXls2Xml.My.MySettings)(global::StrXls2Xml.My.MySettings.Default));
            }
        }
    }
}
