/*
 * Traffic information contract with synchronous Start and Stop and no other members.
 */
namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface ITrafficInfoService
    {
        void Start();
        void Stop();
    }
}
