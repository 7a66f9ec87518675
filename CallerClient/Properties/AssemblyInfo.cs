using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("CallerServer")]
[assembly: AssemblyDescription("来电显示服务器")]
[assembly: AssemblyProduct("CallerServer")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
