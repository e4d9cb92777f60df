/*
 * Exposes the executing assembly's full name plus a settable string Tag.
 */
using System.Reflection;

namespace GardaLin.Core
{
    public class CoreInfo
    {
        public string AssemblyFullName => Assembly.GetExecutingAssembly().FullName;

        public string Tag { get; set; }
    }

}
