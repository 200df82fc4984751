/*
 * Handler signature that receives one Location; IUpdateService.ReceivedNewLocation uses it.
 */
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services
{
    public delegate void ReceivedNewLocationDelegate(Location location);
}
