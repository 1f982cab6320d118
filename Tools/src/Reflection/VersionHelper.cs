/*
 * Reads an assembly's version and title without throwing: a failed version read gives null, and a
 * failed or absent title gives the assembly's full name.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Tools.Reflection
{
    public static class VersionHelper
    {
        public static Version TryGetAssemblyVersion(Assembly assembly)
        {
            try
            {
                // The version is parsed from the full display-name string, so a name that
                // AssemblyName cannot parse lands in the catch and yields null.
                return new AssemblyName(assembly.FullName).Version;
            }
            catch (Exception)
            {

                return null;
            }
        }

        public static string TryGetAssemblyTitle(Assembly assembly)
        {
            try
            {
                var attribs = assembly.GetCustomAttributes(typeof (AssemblyTitleAttribute));
                // Only the first title attribute is used; with none, the full name is returned as
                // the title.
                var title = attribs.FirstOrDefault();
                if (title != null)
                {
                    return ((AssemblyTitleAttribute) title).Title;
                }
                return assembly.FullName;
            }
            catch (Exception)
            {

                return assembly.FullName;
            }
        }
    }
}
