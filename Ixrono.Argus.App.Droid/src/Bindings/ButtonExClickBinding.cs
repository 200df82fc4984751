/*
 * Binds a command to ButtonEx.ClickEx; the base subscribes, runs the command and unsubscribes on
 * dispose.
 */
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Bindings
{
    /// <summary>
    /// "ClickEx" on a ButtonEx.
    /// </summary>
    public class ButtonExClickBinding : ClickExBinding
    {
        public ButtonExClickBinding(ButtonEx target) : base(target, h => target.ClickEx += h, h => target.ClickEx -= h)
        {
        }
    }
}
