using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using HostExample;

namespace VisualisationGenerator.Tests
{
    /// <summary>
    /// Does the host's part as the example does: the demo project, the command made by its
    /// TypeGuid, and a user answering the wizard.
    /// </summary>
    internal static class Host
    {
        public static IListCommand3 CreateCommand()
        {
            return (IListCommand3)ComponentManager.Singleton.CreateInstance(Program.CommandGuid);
        }

        /// <summary>
        /// Runs the subcommand as the host does, answering each dialog it opens with onShown.
        /// </summary>
        public static void RunSubcommand(IListCommand3 command, int index, Action<Form> onShown)
        {
            using (new DialogDriver(onShown))
            {
                command.ExecuteBatch(command.CreateBatchArguments(index, false));
            }
        }

        /// <summary>
        /// A user filling the wizard: name, rows and columns, the demo folder when chooseFolder is
        /// set, the font family typed into the font dialog when fontFamily is given, then OK.
        /// </summary>
        public static Action<Form> FillWizard(string name, string rows, string columns, bool chooseFolder, string fontFamily = null)
        {
            return form =>
            {
                if (form is FontSelectionForm)
                {
                    DialogDriver.Control<TextBox>(form, "FontSelectionTextBox").Text = fontFamily;
                    DialogDriver.Control<Button>(form, "OkayButton").PerformClick();
                    return;
                }

                if (form is SelectFolderForm)
                {
                    var tree = DialogDriver.Control<TreeView>(form, "FolderTreeView");
                    tree.SelectedNode = AllNodes(tree.Nodes).Single(node => (Guid)node.Tag == DemoProject.FolderGuid);
                    DialogDriver.Control<Button>(form, "OkayButton").PerformClick();
                    return;
                }

                DialogDriver.Control<TextBox>(form, "VisualisationNameTextBox").Text = name;
                DialogDriver.Control<TextBox>(form, "NumberOfRowsTextBox").Text = rows;
                DialogDriver.Control<TextBox>(form, "NumberOfColumnsTextBox").Text = columns;
                if (chooseFolder)
                {
                    DialogDriver.Control<Button>(form, "SelectFolderButton").PerformClick();
                }

                if (fontFamily != null)
                {
                    DialogDriver.Control<Button>(form, "SetFontButton").PerformClick();
                }

                DialogDriver.Control<Button>(form, "OkayButton").PerformClick();
            };
        }

        /// <summary>
        /// Waits for the building dialog to come and go. A command that stops early can leave it
        /// to be shown after the command returns, by another thread than the next dialogs'.
        /// </summary>
        public static bool BuildingDialogCameAndWent()
        {
            SpinWait.SpinUntil(() => Application.OpenForms.OfType<BuildingVisualisationDialog>().Any(), 2000);
            return SpinWait.SpinUntil(() => !Application.OpenForms.OfType<BuildingVisualisationDialog>().Any(), 5000);
        }

        public static TreeNode[] AllNodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(AllNodes(node.Nodes))).ToArray();
        }

        public static int ObjectCount()
        {
            return SystemInstances.Engine.ObjectManager.GetAllObjects(SystemInstances.Engine.Projects.PrimaryProject.Handle).Length;
        }

        /// <summary>
        /// The node of the primary project at that path of names, e.g. "Device/Application".
        /// </summary>
        public static ISVNode Node(string path)
        {
            var names = path.Split('/');
            var node = SystemInstances.Engine.StructuredView.Children.Single(root => root.Name == names[0]);
            foreach (var name in names.Skip(1))
            {
                node = node.Children.Single(child => child.Name == name);
            }

            return node;
        }

        public static T Find<T>(string path)
        {
            return (T)SystemInstances.Engine.ObjectManager.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, Node(path).ObjectGuid).Object;
        }
    }
}
