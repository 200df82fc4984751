/*
 * Stores untyped values by key. Retrieval is generic, so the caller names the type it expects.
 */
namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface ITemporaryCacheService
    {
        void StoreTemporaryObject(string key, object value);

        TObject RetrieveFromCache<TObject>(string key);
    }
}
