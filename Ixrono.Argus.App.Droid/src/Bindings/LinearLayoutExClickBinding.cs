/*
 * Binds a command to LinearLayoutEx.ClickEx; the base subscribes, runs the command and
 * unsubscribes on dispose.
 */
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Bindings
{
    /// <summary>
    /// "ClickEx" on a LinearLayoutEx.
    /// </summary>
    public class LinearLayoutExClickBinding : ClickExBinding
    {
        public LinearLayoutExClickBinding(LinearLayoutEx target) : base(target, h => target.ClickEx += h, h => target.ClickEx -= h)
        {
        }
    }
}
