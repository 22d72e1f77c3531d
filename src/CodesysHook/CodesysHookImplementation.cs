/*
 * Serves every hook member by forwarding to SystemInstances.Engine, and looks up the primary
 * project again on each call instead of holding it. Members that need a project use
 * PrimaryProjectHandle, which is -1 with no project open. GetAllProgrammers returns early in that
 * case, while the other members pass the handle on as it is. Changes to an object follow a fixed
 * pair of calls: GetObject with toModify set, then CommitAndReleaseObject, which writes the object
 * back with SetObject. GetLibraryContexts matches the active application's referenced libraries
 * against the installed ones by display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.LibManObject;
using _3S.CoDeSys.NavigatorControl;
using ProgrammerInterface;

namespace CodesysHook
{
    /// <summary>
    /// Reaches the host through its system instances.
    /// </summary>
    public class CodesysHookImplementation : ICodesysHook
    {
        /// <inheritdoc />
        public IStructuredView StructuredView
        {
            get { return SystemInstances.Engine.StructuredView; }
        }

        /// <inheritdoc />
        public INavigatorControl PouNavigatorControl
        {
            get { return SystemInstances.Engine.PouNavigator; }
        }

        /// <inheritdoc />
        public INavigatorControl DevicesNavigatorControl
        {
            get { return SystemInstances.Engine.DevicesNavigator; }
        }

        /// <inheritdoc />
        public IObjectManager ObjectManager
        {
            get { return SystemInstances.Engine.ObjectManager; }
        }

        /// <inheritdoc />
        public ILibraryLoader6 LibraryLoader
        {
            get { return SystemInstances.Engine.LibraryLoader; }
        }

        /// <inheritdoc />
        public IEnumerable<InstalledLibrary> InstalledLibraries
        {
            get { return SystemInstances.Engine.LibraryRepository.Libraries; }
        }

        /// <inheritdoc />
        public int PrimaryProjectHandle
        {
            get
            {
                var project = SystemInstances.Engine.Projects.PrimaryProject;
                // With no primary project this gives -1, the value the interface documents for
                // "none open".
                return project == null ? -1 : project.Handle;
            }
        }

        /// <inheritdoc />
        public Guid ActiveApplicationGuid
        {
            get
            {
                var project = SystemInstances.Engine.Projects.PrimaryProject;
                return project == null ? Guid.Empty : project.ActiveApplication;
            }
        }

        /// <inheritdoc />
        public bool HasProjectFinishedLoading()
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            // False both while no project is open and while the open project is still loading.
            return project != null && !project.IsLoading;
        }

        /// <inheritdoc />
        public IEnumerable<IMetaObject> GetAllProgrammers()
        {
            var handle = this.PrimaryProjectHandle;
            // With no project open, an empty sequence comes back instead of the object manager
            // being queried with -1.
            if (handle < 0)
            {
                return Enumerable.Empty<IMetaObject>();
            }

            // Every object in the project is read and kept only if it holds a programmer
            // definition; ToList makes the result a fixed list, so enumerating it again does not
            // read the objects again.
            return SystemInstances.Engine.ObjectManager.GetAllObjects(handle)
                .Select(objectGuid => SystemInstances.Engine.ObjectManager.GetObjectToRead(handle, objectGuid))
                .Where(metaObject => metaObject != null && metaObject.Object is IProgrammerDefinition)
                .ToList();
        }

        /// <inheritdoc />
        public IEnumerable<IPreCompileContext> GetLibraryContexts()
        {
            // The match uses display names, which include the version, so only the exact
            // referenced version counts, and installed libraries without a context are skipped. In
            // the demo only the 2.1 setpoint programmer library has a context, so one context
            // comes back.
            var referenced = this.LibraryLoader.GetReferencedLibraries(this.PrimaryProjectHandle, this.ActiveApplicationGuid, null, null);
            return this.InstalledLibraries
                .Where(library => library.Context != null && referenced.Contains(library.DisplayName))
                .Select(library => library.Context)
                .ToList();
        }

        /// <inheritdoc />
        public IMetaObject GetObject(Guid objectGuid, bool toModify)
        {
            var objectManager = SystemInstances.Engine.ObjectManager;
            // Objects fetched with toModify set must go back through CommitAndReleaseObject for
            // the change to be kept.
            return toModify
                ? objectManager.GetObjectToModify(this.PrimaryProjectHandle, objectGuid)
                : objectManager.GetObjectToRead(this.PrimaryProjectHandle, objectGuid);
        }

        /// <inheritdoc />
        public void CommitAndReleaseObject(IMetaObject metaObject)
        {
            // This writes the changed object back into the primary project through SetObject.
            SystemInstances.Engine.ObjectManager.SetObject(this.PrimaryProjectHandle, metaObject);
        }

        /// <inheritdoc />
        public IMetaObjectStub GetMetaObjectStub(Guid objectGuid)
        {
            return SystemInstances.Engine.ObjectManager.GetMetaObjectStub(this.PrimaryProjectHandle, objectGuid);
        }

        /// <inheritdoc />
        public void AlertUserToError(string message)
        {
            SystemInstances.Engine.MessageService.Error(message);
        }
    }
}
