/*
 * Plays the host's part for the plug-in's command. It builds the demo project first, so the
 * primary project exists and has finished loading before anything queries the command. It then
 * resolves the command and its menu category by type GUID through the component manager, prints
 * the menu, and runs one subcommand in batch mode. Finally it walks the structured view and lists
 * the libraries referenced by the active application, so the printout shows what the subcommand
 * added.
 */
using System;
using System.Globalization;
using System.Linq;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.ImagePool;
using _3S.CoDeSys.TextList;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualObject;
using ProgrammerInterface;

namespace HostExample
{
    /// <summary>
    /// Does the host's part for the plug-in: opens a project, shows the plug-in's menu, runs one
    /// subcommand and prints the project that results.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The TypeGuid of the plug-in's command.
        /// </summary>
        public static readonly Guid CommandGuid = new Guid("{3F0F8E22-D6F9-4B18-9456-03C9F7E5ED21}");

        /// <summary>
        /// Runs the subcommand whose index is the first argument (default 0).
        /// </summary>
        /// <param name="args">The subcommand index, optionally.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // The argument is parsed with the invariant culture, and non-numeric text throws a
            // FormatException; the index is not range-checked here, so an index past the
            // subcommands goes to CreateBatchArguments as it stands.
            var index = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0;
            var project = DemoProject.Build();

            // The cast throws an InvalidCastException if the component registered under
            // CommandGuid does not implement IListCommand3; the category is found the same way,
            // from the GUID the command reports.
            var command = (IListCommand3)ComponentManager.Singleton.CreateInstance(CommandGuid);
            var category = (ICommandCategory)ComponentManager.Singleton.CreateInstance(command.Category);
            Console.WriteLine("Menu \"{0}\": command \"{1}\" (visible {2}, enabled {3})", category.Text, command.Name, command.IsVisible(false), command.Enabled);
            var subcommands = command.Subcommands;
            var icons = command.SubcommandIcons;
            // Subcommands and SubcommandIcons are indexed in parallel, so the icon array must be
            // at least as long as the subcommand array.
            for (var i = 0; i < subcommands.Length; i++)
            {
                Console.WriteLine("  [{0}] {1} (icon {2}x{3})", i, subcommands[i], icons[i].Width, icons[i].Height);
            }

            Console.WriteLine("Running subcommand {0}...", index);
            command.ExecuteBatch(command.CreateBatchArguments(index, false));

            Console.WriteLine("Project \"{0}\":", project.Name);
            // The walk starts at the top-level nodes with depth 1, which indents them by two
            // spaces; each level below adds two more.
            foreach (var node in SystemInstances.Engine.StructuredView.Children)
            {
                PrintNode(project.Handle, node, 1);
            }

            var libraries = SystemInstances.Engine.LibraryLoader.GetReferencedLibraries(project.Handle, project.ActiveApplication, null, null);
            Console.WriteLine("Libraries referenced by the application: {0}", string.Join("; ", libraries));
        }

        private static void PrintNode(int projectHandle, ISVNode node, int depth)
        {
            var indent = new string(' ', 2 * depth);
            var content = SystemInstances.Engine.ObjectManager.GetObjectToRead(projectHandle, node.ObjectGuid).Object;
            Console.WriteLine("{0}{1} [{2}]", indent, node.Name, Describe(content));
            if (content is IVisualObject visualisation)
            {
                // The declaration's whitespace is collapsed onto one line, e.g. "VAR_INPUT\r\n\tx
                // : INT;\r\nEND_VAR" prints as "VAR_INPUT x : INT; END_VAR".
                var declaration = string.Join(" ", visualisation.Interface.Text.Split(new[] { '\r', '\n', '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries));
                Console.WriteLine("{0}  declaration: {1}", indent, declaration);
                // Elements that are plain VisualElement instances show their Name; any other
                // element shows its runtime type name.
                var names = visualisation.VisualElemList.Select(element => element is VisualElement plain ? plain.Name : element.GetType().Name);
                Console.WriteLine("{0}  elements: {1}", indent, string.Join(", ", names));
            }
            else if (content is ITextListObject textList)
            {
                // Each row prints as ID=Default; the demo's RecipeNames list gives "0=Bread,
                // 1=Pastry, 5=Pizza".
                var rows = Enumerable.Range(0, textList.Count).Select(textList.GetTextListRowAt).Select(row => row.ID + "=" + row.Default);
                Console.WriteLine("{0}  rows: {1}", indent, string.Join(", ", rows));
            }
            else if (content is ImagePoolObject imagePool)
            {
                Console.WriteLine("{0}  images: {1}", indent, string.Join(", ", imagePool.Items.Select(item => item.Id + " (" + item.Image.Length + " bytes)")));
            }

            // Recursion passes the project handle unchanged, so every node is read from the same
            // project.
            foreach (var child in node.Children)
            {
                PrintNode(projectHandle, child, depth + 1);
            }
        }

        private static string Describe(IObject content)
        {
            // The checks run in order: programmer, then visualisation, then folder, then the type
            // name. For example, SPP_Oven prints "programmer, 9 segment item types", LocalRamp 2
            // and EmptyProgrammer 0.
            if (content is IProgrammerDefinition programmer)
            {
                return "programmer, " + programmer.SegmentItemTypeDefinitions.Count + " segment item types";
            }

            if (content is IVisualObject visualisation)
            {
                return "visualisation, " + visualisation.VisualElemList.Count + " elements";
            }

            return content is IFolderObject ? "folder" : content.GetType().Name;
        }
    }
}
