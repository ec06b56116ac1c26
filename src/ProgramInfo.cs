using System;
using System.Reflection;

namespace luaParser {
    public class ProgramInfo {
        /// <summary>
        ///     Returns a string containing the version of the assembly in Major.Minor format.
        /// </summary>
        public static string VersionString {
            get {
                Version assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
                return assemblyVersion.Major + "." + assemblyVersion.Minor;
            }
        }
    }
}
