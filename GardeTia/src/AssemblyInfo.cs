using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("GardeTia")]
[assembly: AssemblyDescription("Video file upload from client to server")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("GardeTia")]
[assembly: AssemblyProduct("GardeTia")]
[assembly: AssemblyCopyright("Copyright ©  2017")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: System.CLSCompliant(false)]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version
//      Build Number
//      Revision
// 
[assembly: AssemblyVersion("1.3.1.*")]

[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("d91c74d3-160a-4243-b1c1-c2a85b4bb3e5")]

[assembly: PermissionSetAttribute(SecurityAction.RequestMinimum, Name = "FullTrust")]
