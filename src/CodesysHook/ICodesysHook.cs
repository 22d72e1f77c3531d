using System;
using System.Collections.Generic;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.LibManObject;
using _3S.CoDeSys.NavigatorControl;

namespace CodesysHook
{
    /// <summary>
    /// The plug-in's one bridge to the host: every part reaches the open project through it.
    /// </summary>
    public interface ICodesysHook
    {
        /// <summary>
        /// Gets the tree of the primary project.
        /// </summary>
        IStructuredView StructuredView { get; }

        /// <summary>
        /// Gets the navigator holding what is not under a device.
        /// </summary>
        INavigatorControl PouNavigatorControl { get; }

        /// <summary>
        /// Gets the navigator holding the devices and what is under them.
        /// </summary>
        INavigatorControl DevicesNavigatorControl { get; }

        /// <summary>
        /// Gets the host's object manager.
        /// </summary>
        IObjectManager ObjectManager { get; }

        /// <summary>
        /// Gets the host's library loader.
        /// </summary>
        ILibraryLoader6 LibraryLoader { get; }

        /// <summary>
        /// Gets the libraries installed on this machine.
        /// </summary>
        IEnumerable<InstalledLibrary> InstalledLibraries { get; }

        /// <summary>
        /// Gets the handle of the primary project, or -1 while none is open.
        /// </summary>
        int PrimaryProjectHandle { get; }

        /// <summary>
        /// Gets the active application of the primary project, or Guid.Empty.
        /// </summary>
        Guid ActiveApplicationGuid { get; }

        /// <summary>
        /// Checks whether the primary project is open and has finished loading.
        /// </summary>
        /// <returns>True once the project has loaded.</returns>
        bool HasProjectFinishedLoading();

        /// <summary>
        /// Gets the setpoint programmers of the primary project.
        /// </summary>
        /// <returns>The meta objects whose Object is a programmer definition.</returns>
        IEnumerable<IMetaObject> GetAllProgrammers();

        /// <summary>
        /// Gets the pre-compile contexts of the libraries the project references.
        /// </summary>
        /// <returns>One context a library.</returns>
        IEnumerable<IPreCompileContext> GetLibraryContexts();

        /// <summary>
        /// Gets an object of the primary project, to read or to change.
        /// </summary>
        /// <param name="objectGuid">The object's id.</param>
        /// <param name="toModify">True to change it; CommitAndReleaseObject keeps the change.</param>
        /// <returns>The meta object, or null where there is none.</returns>
        IMetaObject GetObject(Guid objectGuid, bool toModify);

        /// <summary>
        /// Commits an object fetched to be changed and releases it.
        /// </summary>
        /// <param name="metaObject">The meta object GetObject handed out.</param>
        void CommitAndReleaseObject(IMetaObject metaObject);

        /// <summary>
        /// Gets the stub of an object of the primary project.
        /// </summary>
        /// <param name="objectGuid">The object's id.</param>
        /// <returns>The stub, or null where there is none.</returns>
        IMetaObjectStub GetMetaObjectStub(Guid objectGuid);

        /// <summary>
        /// Shows an error to the user through the host.
        /// </summary>
        /// <param name="message">The message.</param>
        void AlertUserToError(string message);
    }
}
