namespace Ixrono.Argus.App.Core
{
    /// <summary>
    /// Contains a list of api routes
    /// </summary>
    public static class Routes
    {
        /// <summary>
        /// All paths are relative and start with a slash.
        /// </summary>
        public const string SimpleHello = "/simplehello";

        public const string Hello = "/hello";

        public const string Hi = "/hi";

        /// <summary>
        /// Destination to update an entire tour
        /// </summary>
        public const string Tour = "/tour";

        /// <summary>
        /// Destination to update 1 or more tours
        /// </summary>
        public const string Tours = "/tours";

        /// <summary>
        /// Update a tour
        /// </summary>
        public const string TourUpdate = "/tour/update";

        /// <summary>
        /// Accept a tour
        /// </summary>
        public const string TourAccept = "/tour/accept";

        /// <summary>
        /// The path ends in "finished", not "finish".
        /// </summary>
        public const string TourFinish = "/tour/finished";

        public const string TourUndo = "/tour/undo";

        public const string Vehicles = "/vehicles";

        /// <summary>
        /// Update a follow on route
        /// </summary>
        public const string FollowUpdate = "/follow/update";

        public const string DeleteFollow = "/follow/delete";

        /// <summary>
        /// Update an activity details
        /// </summary>
        public const string ActivityDetails = "/activity/details";
        /// <summary>
        /// A separate endpoint from ActivityDetails. The two must not be swapped.
        /// </summary>
        public const string ActivityDetails2 = "/activity/details2";
        public const string ActivityDetailsByShipment = "/activity/detailsbyshipment";

        /// <summary>
        /// Confirm arrival at an activity
        /// </summary>
        public const string ActivityConfirmArrival = "/activity/arrival";

        /// <summary>
        /// Confirm deparrture from an activity
        /// </summary>
        public const string ActivityConfirmDeparture = "/activity/departure";

        /// <summary>
        /// Log something
        /// </summary>
        public const string Log = "/log";

        /// <summary>
        /// Adds/registers a barcode scan
        /// </summary>
        public const string AddCargo = "/activity/cargo/add";

        /// <summary>
        /// Imports an import task (searchcode)
        /// </summary>
        public const string ImportSearchScan = "/import/search/scan";

        /// <summary>
        /// Update a user message
        /// </summary>
        public const string UpdateUserMessage = "/userMessage";

        /// <summary>
        /// Request all userMessages out of a message thread
        /// </summary>
        public const string GetUserMessageByThreadId = "/userMessage/thread";

        /// <summary>
        /// Get all messages going back and forth between the driver and the control tower
        /// </summary>
        public const string GetUserMessageBasedOnTourIdAndActivityId = "/userMessage/tour";

        /// <summary>
        /// Sends a user message back to the control tower. This can be extending on existing threads or create new ones at the backend.
        /// </summary>
        public const string SendUserMessage = "/userMessage";

        /// <summary>
        /// The only route under the "/v2" prefix.
        /// </summary>
        public const string GetUnReadUserMessages = "/v2/userMessage/unread";

        /// <summary>
        /// The same prefix as UpdateUserMessage, with "/status" appended.
        /// </summary>
        public const string UpdateUserMessageStatus = "/userMessage/status";

        /// <summary>
        /// Retrieve the threadIds for all threads of a user
        /// </summary>
        public const string GetMessageThreadsForUser = "/userMessage/threads";

        /// <summary>
        /// Loads the predefined messages and sub-options a driver can choose from.
        /// </summary>
        public const string UserMessageStandard = "/userMessageStandard";

        public const string TrafficInfo = "/traffic";

        public const string BeaconReport = "/beacons";

        /// <summary>
        /// Sends imported tasks to a tour; the path uses a hyphen, unlike the other routes.
        /// </summary>
        public const string ImportTasksToTour = "/import/tasks/to-tour";

        /// <summary>
        /// Fetches the other party's e-CMR data, shown next to the driver's own quantities.
        /// </summary>
        public const string GetOtherPartyEcmrData = "/activity/ecmr/otherpartydata";

        /// <summary>
        /// Confirms e-CMR quantities for an activity.
        /// </summary>
        public const string ActivityConfirmEcmr = "/activity/ecmr/confirm";
    }
}
