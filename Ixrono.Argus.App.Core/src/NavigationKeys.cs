namespace Ixrono.Argus.App.Core
{
    /// <summary>
    /// Received from view model when using navigation services
    /// </summary>
    public static class NavigationKeys
    {
        /// <summary>
        /// Constant names used as navigation keys by view models.
        /// </summary>
        public const string ClearStack = "ClearStack";

        public const string InitParameter = "InitParameter";
    }
}
