// Stand-in for the CODESYS host (not the real IDE): the engine a plug-in reaches through SystemInstances,
// with the open project, its object store and navigators, the libraries and the message service.
using System;
using System.Collections.Generic;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.LibManObject;
using _3S.CoDeSys.NavigatorControl;

namespace _3S.CoDeSys.Core
{
    public static class SystemInstances
    {
        public static Engine Engine { get; } = new Engine();
    }

    public sealed class Engine
    {
        public Engine()
        {
            Projects = new ProjectManager();
            ObjectManager = new ObjectManager();
            StructuredView = new StructuredView(ObjectManager, Projects);
            DevicesNavigator = new Navigator(StructuredView, true);
            PouNavigator = new Navigator(StructuredView, false);
            LibraryLoader = new LibraryLoader(LibraryRepository);
        }

        public ProjectManager Projects { get; }

        public ObjectManager ObjectManager { get; }

        public IStructuredView StructuredView { get; }

        public INavigatorControl DevicesNavigator { get; }

        public INavigatorControl PouNavigator { get; }

        public LibraryRepository LibraryRepository { get; } = new LibraryRepository();

        public LibraryLoader LibraryLoader { get; }

        public MessageService MessageService { get; } = new MessageService();
    }

    public sealed class ProjectManager
    {
        private int nextHandle = 1;

        /// <summary>
        /// Null while no project is open.
        /// </summary>
        public Project PrimaryProject { get; private set; }

        /// <summary>
        /// Opens an empty project as the primary one; it counts as loading until IsLoading is cleared.
        /// </summary>
        public Project OpenProject(string name)
        {
            PrimaryProject = new Project(nextHandle++, name);
            return PrimaryProject;
        }
    }

    public sealed class Project
    {
        internal Project(int handle, string name)
        {
            Handle = handle;
            Name = name;
            IsLoading = true;
        }

        public int Handle { get; }

        public string Name { get; }

        public bool IsLoading { get; set; }

        public Guid ActiveApplication { get; set; }
    }

    /// <summary>
    /// Shows the host's messages: here they are printed and kept.
    /// </summary>
    public sealed class MessageService
    {
        private readonly List<string> messages = new List<string>();

        public IList<string> Messages
        {
            get
            {
                lock (messages)
                {
                    return messages.ToArray();
                }
            }
        }

        public void Error(string message)
        {
            lock (messages)
            {
                messages.Add(message);
            }

            Console.WriteLine("[host error] " + message);
        }
    }
}
