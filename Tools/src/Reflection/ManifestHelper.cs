using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Windows.ApplicationModel;

namespace Tools.Reflection
{
    /// <summary>
    /// Reads the app package's manifest, AppxManifest.xml in the installed location.
    /// </summary>
    public static class ManifestHelper
    {
        public static string GetTitle()
        {
            var manifest = XDocument.Load(Path.Combine(Package.Current.InstalledLocation.Path, "AppxManifest.xml"));
            return manifest.Root.Elements().First(e => e.Name.LocalName == "Properties")
                .Elements().First(e => e.Name.LocalName == "DisplayName").Value;
        }

        /// <summary>
        /// Returns null rather than throwing when the manifest cannot be read.
        /// </summary>
        public static string TryGetTitle()
        {
            try
            {
                return GetTitle();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
