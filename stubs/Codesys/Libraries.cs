// Stand-in for the CODESYS host (not the real IDE): the installed libraries and the library loader, which
// records the libraries each application of a project references.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Core.LanguageModel;

namespace _3S.CoDeSys.LibManObject
{
    public interface ILibraryLoader6
    {
        void LoadPlaceholderLibrary(string placeholderName, string defaultResolution, int projectHandle, Guid applicationGuid, Guid globalGuid, bool systemLibrary);

        void LoadLibrary(string libraryName, int projectHandle, Guid applicationGuid, bool systemLibrary);

        /// <summary>
        /// The display names of the libraries the application references; a null filter lets every
        /// name through.
        /// </summary>
        string[] GetReferencedLibraries(int projectHandle, Guid applicationGuid, string nameFilter, string companyFilter);
    }

    /// <summary>
    /// A library version installed in the repository; Context is what its compiled signatures give.
    /// </summary>
    public sealed class InstalledLibrary
    {
        public InstalledLibrary(string name, Version version, string company, IPreCompileContext context)
        {
            Name = name;
            Version = version;
            Company = company;
            Context = context;
        }

        public string Name { get; }

        public Version Version { get; }

        public string Company { get; }

        public IPreCompileContext Context { get; }

        public string DisplayName => Name + ", " + Version + " (" + Company + ")";
    }

    public sealed class LibraryRepository
    {
        private readonly List<InstalledLibrary> libraries = new List<InstalledLibrary>();

        public IList<InstalledLibrary> Libraries => libraries.ToArray();

        public void Install(InstalledLibrary library)
        {
            libraries.Add(library);
        }
    }

    public sealed class LibraryLoader : ILibraryLoader6
    {
        private readonly Dictionary<Tuple<int, Guid>, List<string>> references = new Dictionary<Tuple<int, Guid>, List<string>>();
        private readonly LibraryRepository repository;

        public LibraryLoader(LibraryRepository repository)
        {
            this.repository = repository;
        }

        public void LoadPlaceholderLibrary(string placeholderName, string defaultResolution, int projectHandle, Guid applicationGuid, Guid globalGuid, bool systemLibrary)
        {
            Reference(projectHandle, applicationGuid, defaultResolution);
        }

        public void LoadLibrary(string libraryName, int projectHandle, Guid applicationGuid, bool systemLibrary)
        {
            if (repository.Libraries.All(library => library.DisplayName != libraryName))
            {
                throw new ArgumentException("Library " + libraryName + " is not installed.", nameof(libraryName));
            }

            Reference(projectHandle, applicationGuid, libraryName);
        }

        public string[] GetReferencedLibraries(int projectHandle, Guid applicationGuid, string nameFilter, string companyFilter)
        {
            lock (references)
            {
                return references.TryGetValue(Tuple.Create(projectHandle, applicationGuid), out var names)
                    ? names.Where(name => (nameFilter == null || name.Contains(nameFilter)) && (companyFilter == null || name.Contains("(" + companyFilter + ")"))).ToArray()
                    : new string[0];
            }
        }

        private void Reference(int projectHandle, Guid applicationGuid, string libraryName)
        {
            lock (references)
            {
                var key = Tuple.Create(projectHandle, applicationGuid);
                if (!references.TryGetValue(key, out var names))
                {
                    references[key] = names = new List<string>();
                }

                if (!names.Contains(libraryName))
                {
                    names.Add(libraryName);
                }
            }
        }
    }
}
