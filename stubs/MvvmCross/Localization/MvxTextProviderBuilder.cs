// Stands in for MvvmCross's JSON localization and resource loader plugins (MvvmCross.Plugin.JsonLocalization, .ResourceLoader), which are not served here.
using System;
using System.Collections.Generic;
using System.IO;
using MvvmCross.Localization;
using MvvmCross.Plugin.ResourceLoader;
using Newtonsoft.Json;

namespace MvvmCross.Plugin.ResourceLoader
{
    public interface IMvxResourceLoader
    {
        bool ResourceExists(string resourcePath);
        string GetTextResource(string resourcePath);
    }

    /// <summary>
    /// Reads resources (the app's bundled assets on a device) from files under <see cref="Root"/>, which the
    /// host sets; the current directory unless set.
    /// </summary>
    public class MvxResourceLoader : IMvxResourceLoader
    {
        public static string Root { get; set; } = string.Empty;

        private static string FullPath(string resourcePath) => Path.Combine(Root ?? string.Empty, resourcePath);

        public bool ResourceExists(string resourcePath) => System.IO.File.Exists(FullPath(resourcePath));

        public string GetTextResource(string resourcePath) => System.IO.File.ReadAllText(FullPath(resourcePath));
    }
}

namespace MvvmCross.Plugin.JsonLocalization
{
    public interface IMvxTextProviderBuilder
    {
    }

    /// <summary>Texts by namespace, type and name; a missing text gives "namespace.type.name".</summary>
    public class MvxJsonDictionaryTextProvider : IMvxTextProvider
    {
        private Dictionary<string, string> _entries = new Dictionary<string, string>();

        private static string MakeKey(string namespaceKey, string typeKey, string name) => namespaceKey + "." + typeKey + "." + name;

        /// <summary>Replaces all texts at once with the given files' texts, later files over earlier ones.</summary>
        public void Replace(string namespaceKey, IEnumerable<KeyValuePair<string, string>> typeKeyAndJson)
        {
            var entries = new Dictionary<string, string>();
            foreach (var file in typeKeyAndJson)
            {
                var texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.Value);
                if (texts == null) continue;
                foreach (var text in texts)
                    entries[MakeKey(namespaceKey, file.Key, text.Key)] = text.Value;
            }
            _entries = entries;
        }

        public bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name)
            => _entries.TryGetValue(MakeKey(namespaceKey, typeKey, name), out textValue);

        public string GetText(string namespaceKey, string typeKey, string name)
            => TryGetText(out var text, namespaceKey, typeKey, name) ? text : MakeKey(namespaceKey, typeKey, name);

        public string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs)
        {
            var text = GetText(namespaceKey, typeKey, name);
            return formatArgs == null || formatArgs.Length == 0 ? text : string.Format(text, formatArgs);
        }
    }

    /// <summary>
    /// Loads flat JSON text files ({ "key": "text" }), one per entry of <see cref="ResourceFiles"/> (type key →
    /// file name): the defaults from "{rootFolder}/{file}.json", a language's from
    /// "{rootFolder}/{folder}/{file}.json" over them. Missing files are skipped.
    /// </summary>
    public abstract class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        private readonly string _generalNamespaceKey;
        private readonly string _rootFolder;
        private readonly MvxJsonDictionaryTextProvider _textProvider = new MvxJsonDictionaryTextProvider();

        protected MvxTextProviderBuilder(string generalNamespaceKey, string rootFolder)
        {
            _generalNamespaceKey = generalNamespaceKey;
            _rootFolder = rootFolder;
            LoadResources(string.Empty);
        }

        protected abstract IDictionary<string, string> ResourceFiles { get; }

        protected virtual IMvxResourceLoader ResourceLoader
            => Mvx.IoCProvider.CanResolve<IMvxResourceLoader>() ? Mvx.IoCProvider.Resolve<IMvxResourceLoader>() : new MvxResourceLoader();

        public IMvxTextProvider TextProvider => _textProvider;

        /// <summary>Replaces the texts with the default files, then the given language folder's files over them.</summary>
        public void LoadResources(string whichLocalisationFolder)
        {
            var loader = ResourceLoader;
            var files = new List<KeyValuePair<string, string>>();
            Read(loader, _rootFolder + "/", files);
            if (!string.IsNullOrEmpty(whichLocalisationFolder))
                Read(loader, _rootFolder + "/" + whichLocalisationFolder + "/", files);
            _textProvider.Replace(_generalNamespaceKey, files);
        }

        private void Read(IMvxResourceLoader loader, string folder, List<KeyValuePair<string, string>> files)
        {
            foreach (var file in ResourceFiles)
            {
                var path = folder + file.Value + ".json";
                if (loader.ResourceExists(path))
                    files.Add(new KeyValuePair<string, string>(file.Key, loader.GetTextResource(path)));
            }
        }
    }
}
