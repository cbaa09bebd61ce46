using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

// Information about this assembly is defined by the following attributes. 
// Change them to the values specific to your project.

[assembly: AssemblyTitle("CYRETIX.AS.OIB.SIPLACEPro.Proxy")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("QUATATEC")]
[assembly: AssemblyProduct("SIPLACE OIB")]
[assembly: AssemblyCopyright("Copyright © QUATATEC 2012")]
[assembly: AssemblyTrademark("QUATATEC")]
[assembly: AssemblyCulture("")]        

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
// The following attributes can be overridden by explicitly specifying the Build and Revision components.
[assembly: AssemblyVersion("5.1.0.102")]
[assembly: AssemblyFileVersion("5.2.0.112")]
    
[assembly: NeutralResourcesLanguage("en-US")]
[assembly: ComVisible(false)]    
