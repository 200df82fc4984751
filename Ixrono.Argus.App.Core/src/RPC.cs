namespace Ixrono.Argus.App.Core
{
    /// <summary>
    /// Contains constants for signalr communication
    /// </summary>
    public static class RPC
    {
        /// <summary>
        /// SignalR hub name
        /// </summary>
        public const string Hub = "TruckLinkHub";

        /// <summary>
        /// Registrer client connection
        /// </summary>
        public const string Register = "Register";

        /// <summary>
        /// SignalR matches calls by method name, so every value here must stay identical to the
        /// name used on the other side of the hub.
        /// </summary>
        public const string ShowMessage = "ShowMessage";

        /// <summary>
        /// Register driver message confirmation on server
        /// </summary>
        public const string ReceiveConfirmation = "ReceiveConfirmation";

        /// <summary>
        /// Receive a new userMessage on the client
        /// </summary>
        public const string ShowUserMessage = "ShowUserMessage";

        public const string SendUserMessageStatusUpdate = "SendUserMessageStatusUpdate";
    }
}
