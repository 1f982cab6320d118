using System;
using System.Linq;
using System.Reflection;

namespace Tools.Reflection
{
    public static class VersionHelper
    {
        /// <summary>
        /// Returns null rather than throwing when the version cannot be read.
        /// </summary>
        public static Version TryGetAssemblyVersion(Assembly ass)
        {
            try
            {
                var appname = new AssemblyName(ass.FullName);

                return appname.Version;
            }
            catch (Exception)
            {

                return null;
            }
        }

        public static string TryGetAssemblyTitle(Assembly ass)
        {
            try
            {
                // Only the first title attribute is used if several are present.
                var attribs = ass.GetCustomAttributes(typeof (AssemblyTitleAttribute));
                var title = attribs.FirstOrDefault();
                if (title != null)
                {
                    return ((AssemblyTitleAttribute) title).Title;
                }
                // Falls back to the full name when no title attribute exists or reading it fails.
                return ass.FullName;
            }
            catch (Exception)
            {

                return ass.FullName;
            }
        }
    }
}
