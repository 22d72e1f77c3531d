/*
 * Lets the user pick an application or folder from the project's structured view and returns its
 * Guid and name. The constructor builds one of two trees. The local tree starts from the top-level
 * device that holds the programmer. The full tree shows every device, and puts objects found only
 * through the POU navigator under a no-device node. Both walk the source hierarchy with
 * TraverseTree, which uses CreateTreeNodeAndAddToParent and the shared guidAddedList so each
 * object is visited once. TidyFolderTree then prunes empty nodes tagged Guid.Empty, and the Show
 * All Folders button switches between the two trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.NavigatorControl;
using CodesysHook;

namespace VisualisationGenerator
{
    public partial class SelectFolderForm : Form
    {
        /// <summary>
        /// Indexes into IconsImageList; they match the designer's key order of application, device,
        /// folder and no-device images.
        /// </summary>
        private const int ApplicationIndex = 0;
        private const int DeviceIndex = 1;
        private const int FolderIndex = 2;
        private const int NoDeviceIndex = 3;
        /// <summary>
        /// Object Guids already visited in the current build; each fill clears it so a rebuild
        /// starts fresh.
        /// </summary>
        private readonly List<Guid> guidAddedList;
        private readonly Guid programmerIdentifier;

        private ICodesysHook codesysHelper;
        /// <summary>
        /// Starts false even in library mode, where the toggle button is hidden.
        /// </summary>
        private bool allFoldersShowing;

        private IStructuredView structuredView;
        private INavigatorControl pouNavigatorControl;

        public SelectFolderForm(Guid selectedIdentifier, Guid programmerId, bool programmerInLibrary)
        {
            InitializeComponent();
            // Seeded with the caller's Guid, so if the form is cancelled it still holds the
            // original value, and SelectedFolderName stays null.
            SelectedGuid = selectedIdentifier;
            guidAddedList = new List<Guid>();
            programmerIdentifier = programmerId;

            // If the programmer is in a library we need to display all the visuFolders in the structured view as if one
            // of these is selected the programmer will be moved into this fold in the structured view. If the programmer
            // is local to the project then we just need to display the visuFolders that are in the same place as the
            // visualisations and servers
            if (programmerInLibrary)
            {
                ShowAllFolders();
                ShowAllFoldersButton.Visible = false;
            }
            else
            {
                FillDirectFolderTree();
            }
        }

        public Guid SelectedGuid { get; private set; }

        public string SelectedFolderName { get; private set; }

        /// <summary>
        /// The constructor already reads StructuredView and PouNavigatorControl through this
        /// property, so the default hook is created then. A hook assigned later only takes effect
        /// for a view that was cached as null, because the ?? lookup runs again on each access.
        /// </summary>
        public ICodesysHook CodesysInterface
        {
            get => codesysHelper ?? (codesysHelper = new CodesysHookImplementation());

            set => codesysHelper = value;
        }

        private IStructuredView StructuredView => structuredView ?? (structuredView = CodesysInterface.StructuredView);

        private INavigatorControl PouNavigatorControl => pouNavigatorControl ?? (pouNavigatorControl = CodesysInterface.PouNavigatorControl);

        private static bool NodeIsDevice(ISVNode node)
        {
            return typeof(_3S.CoDeSys.DeviceObject.IDeviceObject).IsAssignableFrom(node.ObjectType);
        }

        private void FillDirectFolderTree()
        {
            FolderTreeView.BeginUpdate();
            FolderTreeView.Nodes.Clear();
            guidAddedList.Clear();
            if (StructuredView == null || StructuredView.Children == null)
            {
                FolderTreeView.EndUpdate();
                return;
            }

            var nodeArray = StructuredView.Children;
            // Picks the first top-level device for which CreateVisuAssistant.ProgrammerIsInTree
            // reports the programmer identifier.
            var selectedProgrammerDevice = nodeArray.FirstOrDefault(node => NodeIsDevice(node) && CreateVisuAssistant.ProgrammerIsInTree(node, programmerIdentifier));
            if (selectedProgrammerDevice != null)
            {
                // With includeDevices false the device gets no tree node, so its applications and
                // folders become roots of the view.
                TraverseTree(selectedProgrammerDevice, null, false);
                FolderTreeView.EndUpdate();
                TidyFolderTree();
                FolderTreeView.ExpandAll();
                return;
            }

            if (PouNavigatorControl == null)
            {
                FolderTreeView.EndUpdate();
                return;
            }

            // Used only when no top-level device holds the programmer: the tree is built from
            // every navigator node instead.
            var sVNodeArray = PouNavigatorControl.AllSVNodes;
            foreach (ISVNode node in sVNodeArray)
            {
                TraverseTree(node, null, false);
            }

            TidyFolderTree();
            FolderTreeView.EndUpdate();
            FolderTreeView.ExpandAll();
        }

        private void OkayButtonClick(object sender, EventArgs e)
        {
            // OK is enabled only after selecting a node with a non-empty Tag, and its DialogResult
            // closes the form after this handler stores the choice.
            SelectedFolderName = FolderTreeView.SelectedNode.Text;
            SelectedGuid = (Guid)FolderTreeView.SelectedNode.Tag;
        }

        private void FolderTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Device and no-device nodes carry Guid.Empty, so selecting them disables OK.
            OkayButton.Enabled = (Guid)FolderTreeView.SelectedNode.Tag != Guid.Empty;
        }

        private void ShowAllFolders()
        {
            guidAddedList.Clear();
            FolderTreeView.BeginUpdate();
            FolderTreeView.Nodes.Clear();
            if (StructuredView == null || StructuredView.Children == null)
            {
                FolderTreeView.EndUpdate();
                return;
            }

            var nodeArray = StructuredView.Children;
            foreach (var node in nodeArray)
            {
                TraverseTree(node, null, true);
            }

            // Tagged Guid.Empty so it cannot be chosen. It is added only if it collects children,
            // and pruning removes it if it ends up empty.
            var noDeviceNode = new TreeNode(Properties.Resources.NoDeviceNotification)
            {
                Tag = Guid.Empty, ImageIndex = NoDeviceIndex, SelectedImageIndex = NoDeviceIndex
            };
            if (PouNavigatorControl == null)
            {
                FolderTreeView.EndUpdate();
                return;
            }

            var sVNodeArray = PouNavigatorControl.AllSVNodes;
            foreach (ISVNode node in sVNodeArray)
            {
                // Objects already reached from the structured view are in guidAddedList and are
                // skipped, so only those reachable solely through the navigator gather under
                // noDeviceNode.
                TraverseTree(node, noDeviceNode, true);
            }

            if (noDeviceNode.Nodes.Count > 0)
            {
                FolderTreeView.Nodes.Add(noDeviceNode);
            }

            TidyFolderTree();
            FolderTreeView.EndUpdate();
            FolderTreeView.ExpandAll();
        }

        private void TidyFolderTree()
        {
            // Removing an empty container can leave its parent empty, so passes repeat until one
            // removes nothing. The | rather than || makes each pass visit every root, and the
            // roots are copied first, since a removal would upset enumerating them.
            while (FolderTreeView.Nodes.Cast<TreeNode>().ToList().Aggregate(false, (current, node) => current | RemoveLooseDevices(node)))
            {
            }
        }

        private void TraverseTree(ISVNode node, TreeNode parentTreeNode, bool includeDevices)
        {
            if (!CreateTreeNodeAndAddToParent(node, parentTreeNode, includeDevices, out var newTreeParent))
            {
                return;
            }

            var childNodeArray = node.Children;
            foreach (var childNode in childNodeArray)
            {
                // If this node produced no tree node (a skipped device or a non-folder object),
                // its children attach to the nearest ancestor that did. Only the first pass
                // through the loop changes the value.
                newTreeParent = newTreeParent ?? parentTreeNode;
                TraverseTree(childNode, newTreeParent, includeDevices);
            }

            // Roots that have children are added here once their subtree is built; childless roots
            // were already added in CreateTreeNodeAndAddToParent.
            if (parentTreeNode == null && newTreeParent != null)
            {
                FolderTreeView.Nodes.Add(newTreeParent);
            }
        }

        private bool CreateTreeNodeAndAddToParent(ISVNode node, TreeNode parentTreeNode, bool includeDevices, out TreeNode treeNode)
        {
            treeNode = null;
            var nodeIsApp = typeof(_3S.CoDeSys.ApplicationObject.IApplicationObject).IsAssignableFrom(node.ObjectType);
            var nodeIsDevice = NodeIsDevice(node);
            if (nodeIsApp || (nodeIsDevice && includeDevices) || node.IsFolder)
            {
                treeNode = new TreeNode();
                // Devices are tagged Guid.Empty; this both blocks their selection and marks them
                // for pruning when they end up with no child nodes.
                var nodeGuid = !nodeIsDevice ? node.ObjectGuid : Guid.Empty;
                var nodeText = nodeIsDevice ? node.Name + Properties.Resources.DeviceNotification : node.Name;
                treeNode.Text = nodeText;
                treeNode.Tag = nodeGuid;
                var imageIndex = nodeIsDevice ? DeviceIndex : nodeIsApp ? ApplicationIndex : FolderIndex;
                treeNode.ImageIndex = imageIndex;
                treeNode.SelectedImageIndex = imageIndex;
            }

            // The duplicate check comes after the node is built, so a second visit discards the
            // fresh node and neither attaches it nor walks its children.
            if (guidAddedList.Contains(node.ObjectGuid))
            {
                // We have already seen this node so don't traverse its children
                return false;
            }

            guidAddedList.Add(node.ObjectGuid);

            // A device is attached only when devices are shown and it has source children; a
            // childless device at root is still added below, and pruning then removes it.
            var addNodeToParent = !nodeIsDevice || (includeDevices && node.ChildCount > 0);
            if (parentTreeNode != null && treeNode != null)
            {
                if (addNodeToParent)
                {
                    parentTreeNode.Nodes.Add(treeNode);
                }
            }

            // The return value tells TraverseTree whether to descend. It is false for visited
            // nodes and for leaves, which covers every leaf whether or not it got a tree node.
            var noChildren = node.ChildCount == 0;
            if (noChildren)
            {
                if (parentTreeNode == null && treeNode != null)
                {
                    FolderTreeView.Nodes.Add(treeNode);
                }

                // This node had no more children so don't traverse it;s children
                return false;
            }

            return true;
        }

        private bool RemoveLooseDevices(TreeNode treeNode)
        {
            // Removes an empty Guid.Empty leaf and reports true. Otherwise it recurses into the
            // children, and Any stops at the first removal, leaving later children for the next
            // pass. For example, a device whose only child is an empty device takes two removing
            // passes plus a final pass that removes nothing.
            if ((Guid)treeNode.Tag == Guid.Empty && treeNode.Nodes.Count <= 0)
            {
                treeNode.Remove();
                return true;
            }

            var childList = treeNode.Nodes.Cast<TreeNode>();
            return childList.Select(RemoveLooseDevices).Any(deviceRemoved => deviceRemoved);
        }

        private void ShowAllFoldersButtonClick(object sender, EventArgs e)
        {
            // Rebuilding the tree clears the selection, so OK waits for a new one.
            OkayButton.Enabled = false;
            if (allFoldersShowing)
            {
                FillDirectFolderTree();
                allFoldersShowing = false;
                ShowAllFoldersButton.Text = Properties.Resources.ShowAllFoldersCaption;
            }
            else
            {
                ShowAllFolders();
                allFoldersShowing = true;
                ShowAllFoldersButton.Text = Properties.Resources.ShowLocalFoldersCaption;
            }
        }
    }
}
