// Stand-in for the CODESYS host (not the real IDE): the component manager, which creates a type by the
// TypeGuid it carries among the assemblies the host has loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace _3S.CoDeSys.Core.Components
{
    /// <summary>
    /// Names a type so the host can create it by this Guid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string guid)
        {
            Guid = new Guid(guid);
        }

        public Guid Guid { get; }
    }

    /// <summary>
    /// Creates the type carrying a TypeGuid. Like the host, it first loads the plug-ins lying beside
    /// the program, then looks among every loaded assembly that builds on the host.
    /// </summary>
    public sealed class ComponentManager
    {
        private readonly Dictionary<Guid, Type> typesByGuid = new Dictionary<Guid, Type>();
        private readonly HashSet<Assembly> scannedAssemblies = new HashSet<Assembly>();

        public static ComponentManager Singleton { get; } = new ComponentManager();

        public object CreateInstance(Guid typeGuid)
        {
            lock (typesByGuid)
            {
                if (!typesByGuid.ContainsKey(typeGuid))
                {
                    LoadPlugIns();
                    ScanLoadedAssemblies();
                }

                return typesByGuid.TryGetValue(typeGuid, out var type) ? Activator.CreateInstance(type) : null;
            }
        }

        private static void LoadPlugIns()
        {
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                if (loaded.Contains(Path.GetFileNameWithoutExtension(file)))
                {
                    continue;
                }

                try
                {
                    Assembly.LoadFrom(file);
                }
                catch (Exception exception) when (exception is BadImageFormatException || exception is FileLoadException)
                {
                    // Not a managed plug-in: the host passes over it as well.
                }
            }
        }

        private void ScanLoadedAssemblies()
        {
            var host = typeof(ComponentManager).Assembly;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scannedAssemblies.Add(assembly) || (assembly != host && assembly.GetReferencedAssemblies().All(name => name.Name != host.GetName().Name)))
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(type => type != null).ToArray();
                }

                foreach (var type in types)
                {
                    var attribute = type.GetCustomAttribute<TypeGuidAttribute>();
                    if (attribute != null && !type.IsAbstract)
                    {
                        typesByGuid[attribute.Guid] = type;
                    }
                }
            }
        }
    }
}
