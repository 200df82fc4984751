/*
 * Extends UpdateBase with a flag that marks the first update.
 */
namespace Ixrono.Argus.Models
{
    public class FollowUpdate : UpdateBase
    {
        public bool IsFirstUpdate { get; set; }
    }
}
