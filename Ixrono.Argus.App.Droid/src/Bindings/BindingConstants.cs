/*
 * Extension methods that return the ClickEx event name for ButtonEx, ImageButtonEx and
 * LinearLayoutEx, so bindings can name it without a string literal; each ignores its argument.
 */
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Bindings
{
    public static class BindingConstants
    {
        public const string ClickEx = "ClickEx";
        public static string BindClickEx(this ButtonEx buttonEx) => ClickEx;

        public static string BindClickEx(this ImageButtonEx imageButtonEx) => ClickEx;

        public static string BindClickEx(this LinearLayoutEx linearLayoutEx) => ClickEx;
    }
}
