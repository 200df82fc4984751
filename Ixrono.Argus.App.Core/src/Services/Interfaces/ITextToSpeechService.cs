/*
 * Asynchronous contract that speaks a given text string.
 */
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface ITextToSpeechService
    {
        Task SpeechText(string text);
    }
}
