/*
 * Stores objects, text and booleans by key. An optional cache can be overwritten for a key through
 * UpdateCache.
 */
namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IFileStorageService
    {
        /// <summary>
        /// The class, new() constraint limits stored objects to reference types with a public
        /// parameterless constructor; uniqueKey may be left out.
        /// </summary>
        bool StoreObject<TObject>(TObject value, string uniqueKey = null, bool enableCaching = false) where TObject : class, new();

        TObject RetrieveObject<TObject>(string uniqueKey = null, TObject defaultValue = null, bool enableCaching = false) where TObject : class, new();

        void DeleteObject(string uniqueKey = null);

        bool StoreText(string uniqueKey, string value);

        bool StoreBoolean(string uniqueKey, bool value);

        string RetrieveText(string uniqueKey);

        bool RetrieveBoolean(string uniqueKey);

        void DeleteText(string uniqueKey);

        void UpdateCache(string uniqueKey, object value);
    }
}
