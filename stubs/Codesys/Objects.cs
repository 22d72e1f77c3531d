// Stand-in for the CODESYS host (not the real IDE): the project's object store, its tree of nodes, the
// structured view and navigators over it, folders, devices and applications.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;

namespace _3S.CoDeSys.Core.Objects
{
    /// <summary>
    /// An object that can stand in a project; MetaObject is the handle it was last handed out with.
    /// </summary>
    public interface IObject
    {
        IMetaObject MetaObject { get; set; }
    }

    public interface IFolderObject : IObject
    {
    }

    public interface IMetaObjectStub
    {
        Guid ObjectGuid { get; }

        Guid ParentObjectGuid { get; }

        string Name { get; }

        Type ObjectType { get; }
    }

    public interface IMetaObject : IMetaObjectStub
    {
        IObject Object { get; }

        bool IsToModify { get; }
    }

    public interface ISVNode
    {
        string Name { get; }

        Guid ObjectGuid { get; }

        Type ObjectType { get; }

        bool IsFolder { get; }

        ISVNode Parent { get; }

        ISVNode[] Children { get; }

        int ChildCount { get; }

        IMetaObjectStub GetMetaObjectStub();

        void AddObject(Guid objectGuid, IObject newObject, string name, int index);
    }

    public interface IStructuredView
    {
        /// <summary>
        /// The top-level nodes of the primary project.
        /// </summary>
        ISVNode[] Children { get; }

        /// <summary>
        /// Any node of the primary project, or null.
        /// </summary>
        ISVNode GetNode(Guid objectGuid);
    }

    public interface IObjectFactory
    {
        IObject Create();

        void ObjectCreated(int projectHandle, Guid objectGuid);
    }

    public interface IObjectManager
    {
        void AddObject(int projectHandle, Guid parentGuid, Guid objectGuid, IObject newObject, string name, int index);
    }

    /// <summary>
    /// Holds every object of every project in memory, with its name, parent and children.
    /// </summary>
    public sealed class ObjectManager : IObjectManager
    {
        private readonly object sync = new object();
        private readonly Dictionary<Guid, StoredObject> objects = new Dictionary<Guid, StoredObject>();
        private readonly List<StoredObject> roots = new List<StoredObject>();

        /// <summary>
        /// Adds the object under its parent (Guid.Empty: at the top of the project), at index or, for -1,
        /// at the end.
        /// </summary>
        public void AddObject(int projectHandle, Guid parentGuid, Guid objectGuid, IObject newObject, string name, int index)
        {
            lock (sync)
            {
                StoredObject parent = null;
                if (parentGuid != Guid.Empty && !objects.TryGetValue(parentGuid, out parent))
                {
                    throw new ArgumentException("No object " + parentGuid + " to add " + name + " under.", nameof(parentGuid));
                }

                var stored = new StoredObject(projectHandle, objectGuid, parent, name, newObject);
                objects.Add(objectGuid, stored);
                var siblings = parent == null ? roots : parent.Children;
                siblings.Insert(index < 0 || index > siblings.Count ? siblings.Count : index, stored);
                newObject.MetaObject = new MetaObject(stored, false);
            }
        }

        public Guid[] GetAllObjects(int projectHandle)
        {
            lock (sync)
            {
                return objects.Values.Where(stored => stored.ProjectHandle == projectHandle).Select(stored => stored.ObjectGuid).ToArray();
            }
        }

        /// <summary>
        /// A handle to read the object, or null where there is none; the object is left as it is.
        /// </summary>
        public IMetaObject GetObjectToRead(int projectHandle, Guid objectGuid)
        {
            var stored = Find(projectHandle, objectGuid);
            return stored == null ? null : new MetaObject(stored, false);
        }

        /// <summary>
        /// Hands the object out to be changed; SetObject commits the change.
        /// </summary>
        public IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid)
        {
            var stored = Find(projectHandle, objectGuid);
            if (stored == null)
            {
                return null;
            }

            var metaObject = new MetaObject(stored, true);
            stored.Object.MetaObject = metaObject;
            return metaObject;
        }

        /// <summary>
        /// Commits an object handed out to be changed and releases it.
        /// </summary>
        public void SetObject(int projectHandle, IMetaObject metaObject)
        {
            var stored = Find(projectHandle, metaObject.ObjectGuid);
            if (stored == null || !metaObject.IsToModify)
            {
                throw new InvalidOperationException("Object " + metaObject.Name + " was not handed out to be changed.");
            }

            lock (sync)
            {
                stored.Object = metaObject.Object;
                stored.Object.MetaObject = new MetaObject(stored, false);
            }
        }

        public IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid)
        {
            var stored = Find(projectHandle, objectGuid);
            return stored == null ? null : new MetaObject(stored, false);
        }

        internal ISVNode[] RootNodes(int projectHandle)
        {
            lock (sync)
            {
                return roots.Where(stored => stored.ProjectHandle == projectHandle).Select(stored => (ISVNode)new SVNode(this, stored)).ToArray();
            }
        }

        internal ISVNode GetNode(int projectHandle, Guid objectGuid)
        {
            var stored = Find(projectHandle, objectGuid);
            return stored == null ? null : new SVNode(this, stored);
        }

        private StoredObject Find(int projectHandle, Guid objectGuid)
        {
            lock (sync)
            {
                return objects.TryGetValue(objectGuid, out var stored) && stored.ProjectHandle == projectHandle ? stored : null;
            }
        }

        private sealed class StoredObject
        {
            public StoredObject(int projectHandle, Guid objectGuid, StoredObject parent, string name, IObject storedObject)
            {
                ProjectHandle = projectHandle;
                ObjectGuid = objectGuid;
                Parent = parent;
                Name = name;
                Object = storedObject;
            }

            public int ProjectHandle { get; }

            public Guid ObjectGuid { get; }

            public StoredObject Parent { get; }

            public string Name { get; }

            public IObject Object { get; set; }

            public List<StoredObject> Children { get; } = new List<StoredObject>();
        }

        private sealed class MetaObject : IMetaObject
        {
            private readonly StoredObject stored;

            public MetaObject(StoredObject stored, bool toModify)
            {
                this.stored = stored;
                Object = stored.Object;
                IsToModify = toModify;
            }

            public Guid ObjectGuid => stored.ObjectGuid;

            public Guid ParentObjectGuid => stored.Parent?.ObjectGuid ?? Guid.Empty;

            public string Name => stored.Name;

            public Type ObjectType => Object.GetType();

            public IObject Object { get; }

            public bool IsToModify { get; }
        }

        /// <summary>
        /// A node of the tree; Children is a snapshot taken when it is read.
        /// </summary>
        private sealed class SVNode : ISVNode
        {
            private readonly ObjectManager manager;
            private readonly StoredObject stored;

            public SVNode(ObjectManager manager, StoredObject stored)
            {
                this.manager = manager;
                this.stored = stored;
            }

            public string Name => stored.Name;

            public Guid ObjectGuid => stored.ObjectGuid;

            public Type ObjectType => stored.Object.GetType();

            public bool IsFolder => stored.Object is IFolderObject;

            public ISVNode Parent => stored.Parent == null ? null : new SVNode(manager, stored.Parent);

            public ISVNode[] Children
            {
                get
                {
                    lock (manager.sync)
                    {
                        return stored.Children.Select(child => (ISVNode)new SVNode(manager, child)).ToArray();
                    }
                }
            }

            public int ChildCount
            {
                get
                {
                    lock (manager.sync)
                    {
                        return stored.Children.Count;
                    }
                }
            }

            public IMetaObjectStub GetMetaObjectStub()
            {
                return new MetaObject(stored, false);
            }

            public void AddObject(Guid objectGuid, IObject newObject, string name, int index)
            {
                manager.AddObject(stored.ProjectHandle, stored.ObjectGuid, objectGuid, newObject, name, index);
            }
        }
    }

    /// <summary>
    /// The tree of the primary project.
    /// </summary>
    public sealed class StructuredView : IStructuredView
    {
        private readonly ObjectManager objectManager;
        private readonly ProjectManager projects;

        public StructuredView(ObjectManager objectManager, ProjectManager projects)
        {
            this.objectManager = objectManager;
            this.projects = projects;
        }

        public ISVNode[] Children => projects.PrimaryProject == null ? new ISVNode[0] : objectManager.RootNodes(projects.PrimaryProject.Handle);

        public ISVNode GetNode(Guid objectGuid)
        {
            return projects.PrimaryProject == null ? null : objectManager.GetNode(projects.PrimaryProject.Handle, objectGuid);
        }
    }

    /// <summary>
    /// Creates new objects of one type for the host.
    /// </summary>
    public abstract class ObjectFactory<T> : IObjectFactory
        where T : IObject, new()
    {
        public IObject Create()
        {
            return new T();
        }

        public void ObjectCreated(int projectHandle, Guid objectGuid)
        {
            // The real host refreshes its views here; the stand-in's views always read the store.
        }
    }

    public sealed class FolderObject : IFolderObject
    {
        public IMetaObject MetaObject { get; set; }
    }

    [TypeGuid("BA66A801-C738-4176-B072-DFE26ACE36D3")]
    public sealed class FolderObjectFactory : ObjectFactory<FolderObject>
    {
    }
}

namespace _3S.CoDeSys.Core.External
{
    public class ObjectLoadException : Exception
    {
        public ObjectLoadException(int projectHandle, Guid objectGuid, string message)
            : base(message + " (project " + projectHandle + ", object " + objectGuid + ")")
        {
        }
    }
}

namespace _3S.CoDeSys.NavigatorControl
{
    public interface INavigatorControl
    {
        /// <summary>
        /// Every node of this navigator, as a snapshot.
        /// </summary>
        ISVNode[] AllSVNodes { get; }
    }

    /// <summary>
    /// The devices navigator shows the devices and all under them; the POU navigator the rest.
    /// </summary>
    public sealed class Navigator : INavigatorControl
    {
        private readonly IStructuredView structuredView;
        private readonly bool devices;

        public Navigator(IStructuredView structuredView, bool devices)
        {
            this.structuredView = structuredView;
            this.devices = devices;
        }

        public ISVNode[] AllSVNodes => structuredView.Children
            .Where(node => typeof(DeviceObject.IDeviceObject).IsAssignableFrom(node.ObjectType) == devices)
            .SelectMany(WithDescendants)
            .ToArray();

        private static IEnumerable<ISVNode> WithDescendants(ISVNode node)
        {
            return new[] { node }.Concat(node.Children.SelectMany(WithDescendants));
        }
    }
}

namespace _3S.CoDeSys.DeviceObject
{
    public interface IDeviceObject : IObject
    {
    }

    public sealed class PlcDevice : IDeviceObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}

namespace _3S.CoDeSys.ApplicationObject
{
    public interface IApplicationObject : IObject
    {
    }

    public sealed class PlcApplication : IApplicationObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}
