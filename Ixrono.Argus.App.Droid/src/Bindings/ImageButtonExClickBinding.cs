/*
 * Binds a command to ImageButtonEx.ClickEx; the base subscribes, runs the command and unsubscribes
 * on dispose.
 */
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Bindings
{
    /// <summary>
    /// "ClickEx" on a ImageButtonEx.
    /// </summary>
    public class ImageButtonExClickBinding : ClickExBinding
    {
        public ImageButtonExClickBinding(ImageButtonEx target) : base(target, h => target.ClickEx += h, h => target.ClickEx -= h)
        {
        }
    }
}
