namespace Sratim.co.il.My {
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using Microsoft.VisualBasic.ApplicationServices;
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.VisualBasic.Devices;
    using Microsoft.VisualBasic;
    using System.Security.Permissions;
    using System.Diagnostics;
    
    [GeneratedCode("MyTemplate", "8.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
    class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase {
        public MyApplication() {
        }
    }

    [GeneratedCode("MyTemplate", "8.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
    class MyComputer : global::Microsoft.VisualBasic.Devices.Computer {
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerHidden()]
        public MyComputer() {
        }
    }
}
