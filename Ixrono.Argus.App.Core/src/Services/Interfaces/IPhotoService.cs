/*
 * Takes a photo under the given file name and returns a Document.
 */
using System.Threading.Tasks;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IPhotoService
    {
        Task<Document> TakePhoto(string fileName);
    }
}
