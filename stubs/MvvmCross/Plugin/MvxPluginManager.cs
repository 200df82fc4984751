// Stands in for MvvmCross's plugin framework (MvvmCross.Plugin), which is not served here.
using System;
using System.Collections.Generic;

namespace MvvmCross.Plugin
{
    public interface IMvxPlugin
    {
        void Load();
    }

    /// <summary>Marks a plugin class that the setup loads when its assembly is referenced.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MvxPluginAttribute : Attribute
    {
    }

    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded(Type type);
    }

    /// <summary>Loads each plugin type once: builds it and runs its Load.</summary>
    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly List<Type> _loaded = new List<Type>();

        public void EnsurePluginLoaded(Type type)
        {
            if (_loaded.Contains(type))
                return;
            var plugin = (IMvxPlugin)Activator.CreateInstance(type);
            plugin.Load();
            _loaded.Add(type);
        }
    }
}
