namespace GardetiaSratimProvider.My {
    
    
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

        public MySettings() {
        }

        public static MySettings Default {
            get {
                return defaultInstance;
            }
        }
    }
}

namespace GardetiaSratimProvider.My {
    
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class MySettingsProperty {
        [global::System.ComponentModel.Design.HelpKeyword("My.Settings")]
        internal static global::GardetiaSratimProvider.My.MySettings Settings {
            get {
                return global::GardetiaSratimProvider.My.MySettings.Default;
            }
        }
    }
}
