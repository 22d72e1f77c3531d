using System.Linq;
using _3S.CoDeSys.TextList;
using CodesysHook;

namespace EPLCPluginCommon
{
    /// <summary>
    /// Finds and names the text lists that belong to a programmer.
    /// </summary>
    public static class TextListHelper
    {
        /// <summary>
        /// Gets the text list of that name in the project that holds the programmer.
        /// </summary>
        /// <param name="hook">Bridge to the host.</param>
        /// <param name="programmerName">Programmer name, qualified with its library namespace or not.</param>
        /// <param name="textListName">Name of the text list.</param>
        /// <returns>The text list, or null when there is none.</returns>
        public static ITextListObject GetNamedTextListFromProgrammerProject(ICodesysHook hook, string programmerName, string textListName)
        {
            // The hook reaches the primary project only, so the programmer must stand in it.
            var bareName = programmerName.Split('.').Last();
            if (!hook.GetAllProgrammers().Any(meta => meta.Name == bareName))
            {
                return null;
            }

            var textListNode = hook.DevicesNavigatorControl.AllSVNodes.Concat(hook.PouNavigatorControl.AllSVNodes)
                .FirstOrDefault(node => node.Name == textListName && typeof(ITextListObject).IsAssignableFrom(node.ObjectType));
            return textListNode == null ? null : (ITextListObject)hook.GetObject(textListNode.ObjectGuid, false).Object;
        }

        /// <summary>
        /// Gives the name of the programmer's own text list, e.g. "Lib.Prog" gives "Lib_Prog_TextList".
        /// </summary>
        /// <param name="programmerName">Programmer name.</param>
        /// <returns>The text list name.</returns>
        public static string GenerateProgrammerTextListName(string programmerName)
        {
            return programmerName.Replace('.', '_') + "_TextList";
        }
    }
}
