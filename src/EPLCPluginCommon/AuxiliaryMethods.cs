using System.Linq;
using CodesysHook;

namespace EPLCPluginCommon
{
    /// <summary>
    /// Helpers shared by the plug-ins.
    /// </summary>
    public static class AuxiliaryMethods
    {
        /// <summary>
        /// Gets the full name of the newest installed version of a library.
        /// </summary>
        /// <param name="libraryName">Library name without version, e.g. "EPLC Text List".</param>
        /// <param name="hook">Bridge to the host.</param>
        /// <returns>The full name, e.g. "EPLC Text List, 1.2.0.0 (Company)", or null when none is installed.</returns>
        public static string GetMostRecentLibraryName(string libraryName, ICodesysHook hook)
        {
            return hook.InstalledLibraries
                .Where(library => library.Name == libraryName)
                .OrderByDescending(library => library.Version)
                .Select(library => library.DisplayName)
                .FirstOrDefault();
        }
    }
}
