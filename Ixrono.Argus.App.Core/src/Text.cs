/*
 * Localization keys for the MvvmCross JSON localization plugin, grouped in regions by page, dialog
 * or view model. Each constant is written as nameof of itself, so its value is exactly its own
 * identifier. Renaming a constant therefore changes the key that text resources must contain. The
 * strings are const, so they are copied into every referencing assembly at compile time, and a
 * referencing assembly must be rebuilt to pick up a change. Using a constant rather than a literal
 * lets the compiler reject a misspelt key.
 */
using MvvmCross.Plugin.JsonLocalization;

namespace Ixrono.Argus.App.Core
{
    /// <summary>
    /// Preserve with AllMembers set to true asks the platform linker to keep every member of this
    /// class.
    /// </summary>
    [Preserve(AllMembers = true)]
    // ReSharper disable once InconsistentNaming
    public static class Text
    {
        #region UserDialogs

        /// <summary>
        /// C# requires constant names within one class to be unique, and each value here equals its
        /// name, so no two keys in this class can hold the same string.
        /// </summary>
        public const string AppleMapsButton = nameof(AppleMapsButton);
        public const string GoogleMapsButton = nameof(GoogleMapsButton);
        public const string WazeButton = nameof(WazeButton);
        /// <summary>
        /// AddTask is one of three separate add keys, next to NewTask in the task popup region and
        /// Add in the task detail view model region, so each can be translated on its own.
        /// </summary>
        public const string AddTask = nameof(AddTask);
        public const string ClearFilter = nameof(ClearFilter);
        public const string ApplyFilter = nameof(ApplyFilter);
        public const string NoVehicleSelected = nameof(NoVehicleSelected);
        /// <summary>
        /// nameof(Refresh) compiles to the literal Refresh, so Text.Refresh holds Refresh with the
        /// identifier's exact casing.
        /// </summary>
        public const string Refresh = nameof(Refresh);
        public const string Done = nameof(Done);
        /// <summary>
        /// Text.Settings holds Settings while StorageKeys.Settings holds settings, so the class
        /// that qualifies the name decides which string is used. Environment, Vehicle and FollowMe
        /// split the same way.
        /// </summary>
        public const string Settings = nameof(Settings);
        public const string SignOut = nameof(SignOut);
        public const string Loading = nameof(Loading);
        /// <summary>
        /// Cancelled is separate from TaskIsCancelled, TourDetailsCancelled and CancelledTours
        /// further down, so changing one text leaves the others alone.
        /// </summary>
        public const string Cancelled = nameof(Cancelled);
        public const string TourMutated = nameof(TourMutated);
        public const string Open = nameof(Open);
        public const string Ok = nameof(Ok);
        /// <summary>
        /// SignOut, ConfirmSignOutMessage and LogOut in the menu region are three distinct keys, so
        /// changing the sign-out wording may touch all three entries.
        /// </summary>
        public const string ConfirmSignOutMessage = nameof(ConfirmSignOutMessage);
        /// <summary>
        /// WrongUsernamePassword and WrongUsernamePasswordTitle split body and heading into two
        /// keys, so a resource needs an entry for each.
        /// </summary>
        public const string WrongUsernamePassword = nameof(WrongUsernamePassword);
        public const string UnknownEnvironment = nameof(UnknownEnvironment);
        /// <summary>
        /// UnknownEnvironment and EmptyEnvironment are separate keys, so a blank environment and an
        /// unknown one can show different texts.
        /// </summary>
        public const string EmptyEnvironment = nameof(EmptyEnvironment);
        public const string UsernameNotFilledIn = nameof(UsernameNotFilledIn);
        public const string PasswordNotFilledIn = nameof(PasswordNotFilledIn);
        public const string WrongUsernamePasswordTitle = nameof(WrongUsernamePasswordTitle);
        public const string SaveSettingsFailed = nameof(SaveSettingsFailed);
        public const string Before = nameof(Before);
        public const string After = nameof(After);
        public const string ConfirmAcceptRoute = nameof(ConfirmAcceptRoute);
        public const string ConfirmUndoRoute = nameof(ConfirmUndoRoute);
        public const string ConfirmReopenRoute = nameof(ConfirmReopenRoute);
        public const string CouldNotFinishTour = nameof(CouldNotFinishTour);
        public const string TourWasNull = nameof(TourWasNull);
        public const string TooEarly = nameof(TooEarly);
        public const string HasNoConnectivity = nameof(HasNoConnectivity);
        public const string CouldNotLoadTourDetails = nameof(CouldNotLoadTourDetails);
        public const string CouldNotLoadTours = nameof(CouldNotLoadTours);
        /// <summary>
        /// Arrival pairs by name with Departure in the TaskDetailViewModel region, and each has its
        /// own ConfirmationFailed key just below.
        /// </summary>
        public const string Arrival = nameof(Arrival);
        public const string Navigate = nameof(Navigate);
        public const string ShowActivity = nameof(ShowActivity);
        public const string ArrivalConfirmationFailed = nameof(ArrivalConfirmationFailed);
        public const string DepartureConfirmationFailed = nameof(DepartureConfirmationFailed);
        public const string NoTimeFrame = nameof(NoTimeFrame);
        /// <summary>
        /// MandatoryQuantity, MandatoryComment and MandatoryCommentOrPhoto are three distinct keys,
        /// so each kind of missing input can have its own wording.
        /// </summary>
        public const string MandatoryQuantity = nameof(MandatoryQuantity);
        public const string MandatoryComment = nameof(MandatoryComment);
        public const string MandatoryCommentOrPhoto = nameof(MandatoryCommentOrPhoto);
        public const string PlannedQuantity = nameof(PlannedQuantity);
        public const string PlannedRealised = nameof(PlannedRealised);
        public const string Load = nameof(Load);
        public const string Unload = nameof(Unload);
        public const string WrongQuantity = nameof(WrongQuantity);
        /// <summary>
        /// CloseTourTitle and CloseTourMessage form a title and message pair, like DriveEmptyTitle
        /// and DriveEmptyMessage below.
        /// </summary>
        public const string CloseTourTitle = nameof(CloseTourTitle);
        public const string CloseTourMessage = nameof(CloseTourMessage);
        public const string SelectLanguage = nameof(SelectLanguage);
        public const string Version = nameof(Version);
        public const string GpsIsNotEnabled = nameof(GpsIsNotEnabled);

        public const string ErrorRefreshTourDetails = nameof(ErrorRefreshTourDetails);

        /// <summary>
        /// AccessDeniedAll plus one AccessDenied key each for location, storage and camera give
        /// four independent texts.
        /// </summary>
        public const string AccessDeniedAll = nameof(AccessDeniedAll);
        public const string AccessDeniedLocation = nameof(AccessDeniedLocation);
        public const string AccessDeniedStorage = nameof(AccessDeniedStorage);
        public const string AccessDeniedCamera = nameof(AccessDeniedCamera);

        public const string CouldNotLoadActivityDetails = nameof(CouldNotLoadActivityDetails);

        public const string DriveEmptyMessage = nameof(DriveEmptyMessage);
        public const string DriveEmptyTitle = nameof(DriveEmptyTitle);
        public const string NoShipments = nameof(NoShipments);

        public const string TourDetailsCancelled = nameof(TourDetailsCancelled);
        public const string TermsAndConditions = nameof(TermsAndConditions);
        /// <summary>
        /// TermsAndConditionsUrl, DisclaimerUrl and HelpUrl are ordinary keys beside their
        /// captions, so a resource can give each link its own value per language.
        /// </summary>
        public const string TermsAndConditionsUrl = nameof(TermsAndConditionsUrl);
        public const string Disclaimer = nameof(Disclaimer);
        public const string DisclaimerUrl = nameof(DisclaimerUrl);
        public const string Help = nameof(Help);
        public const string HelpUrl = nameof(HelpUrl);
        public const string NotificationCallBackMessage = nameof(NotificationCallBackMessage);
        public const string AddCargo = nameof(AddCargo);
        public const string Quantity = nameof(Quantity);
        /// <summary>
        /// QuantityHint, NotesHint, MessageHint and RemarksHint in the task popup region share the
        /// Hint suffix, and each is a key separate from its caption where one exists.
        /// </summary>
        public const string QuantityHint = nameof(QuantityHint);
        public const string Cancel = nameof(Cancel);
        public const string LoadUnloadType = nameof(LoadUnloadType);
        public const string TypeOfCargo = nameof(TypeOfCargo);
        public const string NotesHint = nameof(NotesHint);
        public const string Remarks = nameof(Remarks);
        public const string MessageHint = nameof(MessageHint);
        /// <summary>
        /// Finish, FinishTour in the tour detail region and Finished in the general region are
        /// three different keys.
        /// </summary>
        public const string Finish = nameof(Finish);
        public const string MessageTitle = nameof(MessageTitle);

        #endregion UserDialogs

        #region General

        /// <summary>
        /// ApplicationName here is a key for translated text, separate from the ApplicationName
        /// property of IApplicationSettings.
        /// </summary>
        public const string ApplicationName = nameof(ApplicationName);
        public const string CantNavigateToLocation = nameof(CantNavigateToLocation);
        public const string SignIn = nameof(SignIn);
        /// <summary>
        /// Inside this class the simple name Environment binds to this constant, so code added here
        /// must write System.Environment to reach the framework class.
        /// </summary>
        public const string Environment = nameof(Environment);
        /// <summary>
        /// Password and Username hold the same strings as Constraints.Password and
        /// Constraints.Username, but they are separate constants in separate classes.
        /// </summary>
        public const string Password = nameof(Password);
        public const string Username = nameof(Username);
        public const string Vehicle = nameof(Vehicle);
        public const string LoadingVehicles = nameof(LoadingVehicles);

        //generic 'Texts'
        public const string Accepted = nameof(Accepted);

        /// <summary>
        /// AcceptedByOtherUser is a different key from AcceptedByOthersTours in the tours page
        /// region.
        /// </summary>
        public const string AcceptedByOtherUser = nameof(AcceptedByOtherUser);
        public const string Finished = nameof(Finished);
        /// <summary>
        /// VersionWarning and VersionError are separate keys, so the warning case and the error
        /// case can have different texts.
        /// </summary>
        public const string VersionWarning = nameof(VersionWarning);
        public const string VersionError = nameof(VersionError);
        public const string ReopenTourForOtherUser = nameof(ReopenTourForOtherUser);
        /// <summary>
        /// MandatoryField here and MandatoryFields in the task detail region differ only by the
        /// final s, and nameof keeps that s in each key string.
        /// </summary>
        public const string MandatoryField = nameof(MandatoryField);
        public const string Yes = nameof(Yes);
        public const string No = nameof(No);
        public const string NavigationAppNotAvailable = nameof(NavigationAppNotAvailable);
        public const string Receiver = nameof(Receiver);
        public const string Sender = nameof(Sender);
        /// <summary>
        /// ConfirmDifferences, Complete and CompleteEcmr are general keys; Confirm in the Ecmr
        /// region is a separate one again.
        /// </summary>
        public const string ConfirmDifferences = nameof(ConfirmDifferences);
        public const string Complete = nameof(Complete);
        public const string CompleteEcmr = nameof(CompleteEcmr);

        #endregion General

        #region Errors

        /// <summary>
        /// UnknownError is the only key in the errors region.
        /// </summary>
        public const string UnknownError = nameof(UnknownError);

        #endregion Errors

        #region MenuPage

        /// <summary>
        /// SelectYourVehicle is a different key from Select in the tours page region and from
        /// NoVehicleSelected near the top.
        /// </summary>
        public const string SelectYourVehicle = nameof(SelectYourVehicle);
        public const string LogOut = nameof(LogOut);

        #endregion MenuPage

        #region ToursPage

        //title of page
        public const string MyTours = nameof(MyTours);
        public const string AllTours = nameof(AllTours);

        public const string Select = nameof(Select);
        public const string AcceptedTours = nameof(AcceptedTours);
        public const string FinishedTours = nameof(FinishedTours);
        public const string AcceptedByOthersTours = nameof(AcceptedByOthersTours);
        public const string OpenTours = nameof(OpenTours);
        public const string CancelledTours = nameof(CancelledTours);
        /// <summary>
        /// TourFilterDisabledByAdmin is separate from the TourFilter and TourFilterDescription keys
        /// that follow it.
        /// </summary>
        public const string TourFilterDisabledByAdmin = nameof(TourFilterDisabledByAdmin);
        public const string Accept = nameof(Accept);

        //tourfilter
        public const string ProofOfDelivery = nameof(ProofOfDelivery);

        //tourfilter
        public const string FollowMeIsActive = nameof(FollowMeIsActive);

        //tourfilter
        public const string FollowMe = nameof(FollowMe);

        //tourfilter
        public const string FollowMeDescription = nameof(FollowMeDescription);

        //tourfilter
        public const string TourFilter = nameof(TourFilter);

        //tourfilter
        public const string TourFilterDescription = nameof(TourFilterDescription);

        //settings
        public const string ActivateTourFilter = nameof(ActivateTourFilter);

        //settings
        public const string ActivateFollowMe = nameof(ActivateFollowMe);

        //toursettings
        public const string ShowToursByPlannedVehicle = nameof(ShowToursByPlannedVehicle);

        #endregion ToursPage

        #region TourDetailPage

        /// <summary>
        /// TaskSequenceMandatory and RealisedQuantityMandatory put Mandatory last, unlike the keys
        /// that start with Mandatory elsewhere, so a search by that prefix misses them.
        /// </summary>
        public const string TaskSequenceMandatory = nameof(TaskSequenceMandatory);
        public const string RealisedQuantityMandatory = nameof(RealisedQuantityMandatory);
        public const string Reopen = nameof(Reopen);
        public const string ReopenTourDirectly = nameof(ReopenTourDirectly);
        public const string FinishTour = nameof(FinishTour);
        public const string FinishTourQuestion = nameof(FinishTourQuestion);
        /// <summary>
        /// TaskIsMutated, TaskIsCancelled and TaskIsFinished are three state keys; TourMutated near
        /// the top is the matching key at tour level by name.
        /// </summary>
        public const string TaskIsMutated = nameof(TaskIsMutated);
        public const string TaskIsCancelled = nameof(TaskIsCancelled);
        public const string TaskIsFinished = nameof(TaskIsFinished);
        public const string Show = nameof(Show);

        #endregion TourDetailPage

        #region TaskDetailPage

        //dynamic fields

        public const string MandatoryFields = nameof(MandatoryFields);
        /// <summary>
        /// CannotFinishTask, NoTasks, ExecuteTasks and OptionalFields complete the task detail keys
        /// that start with MandatoryFields above.
        /// </summary>
        public const string CannotFinishTask = nameof(CannotFinishTask);
        public const string NoTasks = nameof(NoTasks);
        public const string ExecuteTasks = nameof(ExecuteTasks);
        public const string OptionalFields = nameof(OptionalFields);

        #endregion TaskDetailPage

        #region TaskPopupPage

        /// <summary>
        /// TypeOfTask parallels TypeOfCargo near the top; the two are separate keys.
        /// </summary>
        public const string TypeOfTask = nameof(TypeOfTask);
        public const string Product = nameof(Product);
        public const string RemarksHint = nameof(RemarksHint);
        public const string Route = nameof(Route);
        public const string NewTask = nameof(NewTask);
        public const string MoreInfo = nameof(MoreInfo);
        public const string Continue = nameof(Continue);

        #endregion TaskPopupPage

        #region MapViewPage

        /// <summary>
        /// LastMileRecommendedRoute is the only key in the map view region.
        /// </summary>
        public const string LastMileRecommendedRoute = nameof(LastMileRecommendedRoute);

        #endregion MapViewPage

        #region TaskDetailViewModel

        public const string Menu = nameof(Menu);
        public const string Add = nameof(Add);
        public const string Departure = nameof(Departure);

        #endregion TaskDetailViewModel

        #region Close App

        public const string CloseApp = nameof(CloseApp);
        public const string InstallSygicTruck = nameof(InstallSygicTruck);

        #endregion Close App

        #region ScanCode

        /// <summary>
        /// The scan code region holds both cargo and tour keys, with CargoScanBackConfirmation and
        /// TourScanBackConfirmation as separate texts.
        /// </summary>
        public const string CargoNotFound = nameof(CargoNotFound);
        public const string QuantityMustBeFilledIn = nameof(QuantityMustBeFilledIn);
        public const string Scan = nameof(Scan);
        public const string ScanACode = nameof(ScanACode);
        public const string Code = nameof(Code);
        public const string CargoScanBackConfirmation = nameof(CargoScanBackConfirmation);
        public const string TourScanBackConfirmation = nameof(TourScanBackConfirmation);
        public const string CreateTour = nameof(CreateTour);
        /// <summary>
        /// DuplicateCodeScanned here, and LabelAlreadyScanned and DuplicateCargos in the Ecmr
        /// region, are three separate keys about repeated scans, judging by their names.
        /// </summary>
        public const string DuplicateCodeScanned = nameof(DuplicateCodeScanned);
        public const string TaskNotFound = nameof(TaskNotFound);
        /// <summary>
        /// AutoAcceptScannedTour is singular and is a text key;
        /// IInternalSettings.AutoAcceptScannedTours is a plural boolean setting with a similar
        /// name.
        /// </summary>
        public const string AutoAcceptScannedTour = nameof(AutoAcceptScannedTour);
        public const string TourCreateFailed = nameof(TourCreateFailed);

        #endregion ScanCode

        #region DeliveryPage

        /// <summary>
        /// AddPhoto, PhotoMissing and PhotoAdded mirror AddSignOnGlass, SignOnGlassMissing and
        /// SignOnGlassAdded, giving each attachment an add, a missing and an added key.
        /// </summary>
        public const string AddPhoto = nameof(AddPhoto);
        public const string PhotoMissing = nameof(PhotoMissing);
        public const string PhotoAdded = nameof(PhotoAdded);
        public const string AddSignOnGlass = nameof(AddSignOnGlass);
        public const string SignOnGlassMissing = nameof(SignOnGlassMissing);
        public const string SignOnGlassAdded = nameof(SignOnGlassAdded);
        public const string ConfirmDeletePhoto = nameof(ConfirmDeletePhoto);
        public const string ConfirmDeleteSignature = nameof(ConfirmDeleteSignature);

        #endregion DeliveryPage

        #region ScanPage

        /// <summary>
        /// MandatoryScan, MandatoryPhoto and MandatorySignOnGlass sit in the scan page region,
        /// apart from the Mandatory keys near the top.
        /// </summary>
        public const string MandatoryScan = nameof(MandatoryScan);
        public const string MandatoryPhoto = nameof(MandatoryPhoto);
        public const string MandatorySignOnGlass = nameof(MandatorySignOnGlass);
        public const string ScanOverview = nameof(ScanOverview);
        public const string Name = nameof(Name);
        public const string Total = nameof(Total);
        public const string AllCargosScanned = nameof(AllCargosScanned);

        #endregion ScanPage

        #region StartPage

        /// <summary>
        /// ConfirmTourCreate is a different key from CreateTour and TourCreateFailed in the scan
        /// code region.
        /// </summary>
        public const string ImportantInfo = nameof(ImportantInfo);
        public const string UseLocation = nameof(UseLocation);
        public const string UnfinishedActivities = nameof(UnfinishedActivities);
        public const string ConfirmTourCreate = nameof(ConfirmTourCreate);

        #endregion StartPage

        #region MessageArgusPage

        public const string MarkAsRead = nameof(MarkAsRead);
        public const string UserMessage = nameof(UserMessage);

        public const string InputUserMessageHint = nameof(InputUserMessageHint);

        public const string CloseMessage = nameof(CloseMessage);

        /// <summary>
        /// NoPhoneNumberAvailable and CannotCall are separate keys, so a missing number and a
        /// failed call can read differently.
        /// </summary>
        public const string NoPhoneNumberAvailable = nameof(NoPhoneNumberAvailable);
        public const string CannotCall = nameof(CannotCall);
        /// <summary>
        /// NoMessageCanBeSent and NoMessageResponseReceived are separate keys for the sending side
        /// and the reply side.
        /// </summary>
        public const string NoMessageCanBeSent = nameof(NoMessageCanBeSent);
        public const string NoMessageResponseReceived = nameof(NoMessageResponseReceived);

        /// <summary>
        /// AlertMessage is a separate key from MakeAlertMessage further down in this region,
        /// despite the similar name.
        /// </summary>
        public const string AlertMessage = nameof(AlertMessage);
        public const string RouteMessage = nameof(RouteMessage);
        public const string StopOptions = nameof(StopOptions);
        public const string AssistantMessages = nameof(AssistantMessages);

        /// <summary>
        /// LocationNeededToAcceptTour and BluetoothNeededToAcceptTour are parallel keys a few lines
        /// apart.
        /// </summary>
        public const string LocationNeededToAcceptTour = nameof(LocationNeededToAcceptTour);

        public const string TrafficInformation = nameof(TrafficInformation);

        public const string BluetoothNeededToAcceptTour = nameof(BluetoothNeededToAcceptTour);
        /// <summary>
        /// BluetoothIsNotEnabled is separate from BluetoothPermissionRequired in the beacon region,
        /// so the enabled state and the permission have separate texts.
        /// </summary>
        public const string BluetoothIsNotEnabled = nameof(BluetoothIsNotEnabled);
        public const string ShouldSendAMessage = nameof(ShouldSendAMessage);

        /// <summary>
        /// TextToSpeechLabel is a text key; IInternalSettings.UseTextToSpeech is a boolean setting
        /// with a similar name.
        /// </summary>
        public const string TextToSpeechLabel = nameof(TextToSpeechLabel);
        public const string MakeAlertMessage = nameof(MakeAlertMessage);
        public const string NoOptionSelected = nameof(NoOptionSelected);

        /// <summary>
        /// InstructionUserMessageHeader, HighPrioInfoBodyUserMessage and LowPrioInfoBodyUserMessage
        /// are three separate keys, so the two priorities do not share one body text.
        /// </summary>
        public const string InstructionUserMessageHeader = nameof(InstructionUserMessageHeader);
        public const string HighPrioInfoBodyUserMessage = nameof(HighPrioInfoBodyUserMessage);
        public const string LowPrioInfoBodyUserMessage = nameof(LowPrioInfoBodyUserMessage);

        public const string StopMessages = nameof(StopMessages);

        /// <summary>
        /// UserMessageNotificationTitle is separate from UserMessage and MessageTitle elsewhere in
        /// this class.
        /// </summary>
        public const string UserMessageNotificationTitle = nameof(UserMessageNotificationTitle);

        public const string AllUserMessages = nameof(AllUserMessages);

        public const string ControlRoomMessage = nameof(ControlRoomMessage);

        #endregion MessageArgusPage

        #region BeaconPage

        /// <summary>
        /// BluetoothPermissionRequired is the only key in the beacon page region.
        /// </summary>
        public const string BluetoothPermissionRequired = nameof(BluetoothPermissionRequired);

        #endregion BeaconPage

        #region ECMR

        /// <summary>
        /// HouseNumberPlaceHolder and AdditionPlaceHolder spell PlaceHolder with a capital H, while
        /// IdentificationPlaceholder and SignaturePlaceholder below do not. Because nameof copies
        /// the identifier, resource entries must use each spelling as written.
        /// </summary>
        public const string HouseNumberPlaceHolder = nameof(HouseNumberPlaceHolder);
        public const string AdditionPlaceHolder = nameof(AdditionPlaceHolder);
        /// <summary>
        /// MandatoryHouseNumberAndAddition covers both fields with one key, while each field also
        /// has its own label and placeholder keys.
        /// </summary>
        public const string MandatoryHouseNumberAndAddition = nameof(MandatoryHouseNumberAndAddition);
        public const string HouseNumberLabel = nameof(HouseNumberLabel);
        public const string AdditionLabel = nameof(AdditionLabel);
        public const string RemarksCharactersError = nameof(RemarksCharactersError);
        public const string AdditionCharactersError = nameof(AdditionCharactersError);
        /// <summary>
        /// SignatureIdCheck, SignatureIsEmpty and SignatureIdentificationNotFilledIn are three
        /// separate signature keys, the last two at the end of the region.
        /// </summary>
        public const string SignatureIdCheck = nameof(SignatureIdCheck);
        public const string Identification = nameof(Identification);
        public const string IdentificationPlaceholder = nameof(IdentificationPlaceholder);
        public const string Signature = nameof(Signature);
        public const string SignaturePlaceholder = nameof(SignaturePlaceholder);
        public const string Send = nameof(Send);
        public const string ChooseAnItem = nameof(ChooseAnItem);
        public const string LabelAlreadyScanned = nameof(LabelAlreadyScanned);
        public const string Confirm = nameof(Confirm);
        public const string DuplicateCargos = nameof(DuplicateCargos);
        /// <summary>
        /// TemperatureCheck and TemperatureObligated are separate keys; CargoFieldEnum.Temperature
        /// is an enum member, not a text key.
        /// </summary>
        public const string TemperatureCheck = nameof(TemperatureCheck);
        public const string TemperatureObligated = nameof(TemperatureObligated);
        public const string TemperatureUnitDutch = nameof(TemperatureUnitDutch);
        public const string SignatureIsEmpty = nameof(SignatureIsEmpty);
        public const string SignatureIdentificationNotFilledIn = nameof(SignatureIdentificationNotFilledIn);

        #endregion ECMR
    }
}
