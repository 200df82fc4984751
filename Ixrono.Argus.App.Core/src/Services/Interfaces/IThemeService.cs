/*
 * Gives read-only access to the current ITheme of colours and icon strings.
 */
using Ixrono.Argus.App.Core.Models;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IThemeService
    {
        ITheme Theme { get; }
    }
}
