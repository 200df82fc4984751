/*
 * Runs the details screen for one stop (activity) of a tour. Prepare or a bundle reload supplies
 * an ActivityDetailsRequest, and Initialize turns its activity into cargo view models and loads
 * that activity's control-tower settings. Those settings choose the proof-of-delivery options, the
 * dynamic fields and the navigation flags; the selected proof of delivery then decides whether a
 * photo, signature, comment and house number are offered or required. Arrival and departure go
 * through the update service: arrival first fetches fresh activity details, and departure first
 * runs ValidateInput and gathers cargo quantities, dynamic field values, photo and signature.
 * Unsaved photo and cargo entries survive leaving the screen through a static per-activity
 * dictionary, which is written on back press, read when details are rebuilt and cleared after a
 * successful departure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.EssentialsWrappers;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;

namespace Ixrono.Argus.App.Core.ViewModels
{
    /// <summary>
    /// Takes an ActivityDetailsRequest as its navigation parameter and returns a bool.
    /// ShowDetailsViewModel reads a true result from a child details screen as the signal to
    /// refresh the parent or go back to the tour.
    /// </summary>
    public class ActivityDetailsViewModel : ViewModelSocketBase<ActivityDetailsRequest, bool>
    {
        private static readonly Regex UrlRegex =
            new Regex(@"\b(?:https?://|www\.)\S+\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Both REST services are resolved when the instance is built. Subclasses reach them
        /// through the protected properties below.
        /// </summary>
        private readonly IActivityRestService _activityRestService = Resolve<IActivityRestService>();
        private readonly ILogRestService _logRestService = Resolve<ILogRestService>();
        /// <summary>
        /// Set by Prepare or restored by ReloadFromBundle. Initialize reads it without a null
        /// check, and OnResume leaves the screen when it is still null.
        /// </summary>
        private ActivityDetailsRequest _initialParameter;
        private bool _enableProofOfDelivery;
        private IList<ProofOfDeliveryTranslated> _proofOfDeliveries;
        /// <summary>
        /// Starts as a fresh instance rather than null. LoadControlTowerSettings replaces it with
        /// the first configured option, or with null when there are no settings.
        /// </summary>
        private ProofOfDeliveryTranslated _selectedProofOfDelivery = new ProofOfDeliveryTranslated();
        private readonly IUserMessagePullService _userMessagePullService = Resolve<IUserMessagePullService>();
        private readonly IMediaPickerWrapper _mediaPicker = Resolve<IMediaPickerWrapper>();
        private Activity _activity;
        private string _houseNumber;
        private string _addition;
        private string _remarks;
        private bool _remarksHasValidationError;
        private ObservableCollection<CargoViewModel> _cargos;
        private PhotoState _photoState;
        private SignOnGlassState _signOnGlassState;
        /// <summary>
        /// The captured proof-of-delivery photo, or null when none is held. ConfirmDeparture sends
        /// it, and OnBackPressed stores it in ActivityStates.
        /// </summary>
        protected Document _photo;
        /// <summary>
        /// The signature document from the sign-on-glass screen, or null. ConfirmDeparture sends it
        /// together with the photo.
        /// </summary>
        protected Document _signature;
        /// <summary>
        /// Dynamic field values keyed by field key. ConfirmDeparture fills it from the field view
        /// models before sending, and ValidateInput accepts a value found either here or on the
        /// field itself.
        /// </summary>
        protected Dictionary<string, string> DynamicFieldValues = new Dictionary<string, string>();
        /// <summary>
        /// The name returned together with the signature. It is sent as idInformation on departure
        /// and cleared when the signature is deleted.
        /// </summary>
        private string _signOnGlassIdInformation;
        private int? _countMessages;

        /// <summary>
        /// Header text for the signature screen, taken from the control-tower settings.
        /// </summary>
        private string _signOnGlassHeaderText;

        /// <summary>
        /// Static, so it is shared by every instance for the life of the process. It maps an
        /// activity id to the photo and the entered cargo quantities left behind when the user went
        /// back, so a later screen for the same activity can restore them.
        /// </summary>
        private static readonly Dictionary<Guid, ActivityState> ActivityStates = new Dictionary<Guid, ActivityState>();

        /// <summary>
        /// The details, arrival and navigation commands use lambdas, so they act on whatever
        /// Activity holds when the command runs rather than the value at construction.
        /// </summary>
        public ActivityDetailsViewModel()
        {
            AddCommand = new MvxAsyncCommand(AddCargo);
            ConfirmDepartureCommand = new MvxAsyncCommand(ConfirmDeparture);
            ShowDetailsCommand = new MvxAsyncCommand(() => ShowDetails(Activity));
            ConfirmArrivalCommand = new MvxAsyncCommand(() => ConfirmArrival(Activity));
            NavigateCommand = new MvxAsyncCommand(() => StartNavigation(Activity));
            ActionCommand = new MvxCommand(Action);
            OpenNotesUrlCommand = new MvxCommand(OpenNotesUrl);
            ScanCommand = new MvxAsyncCommand<Guid>(Scan);
            TakePhotoCommand = new MvxAsyncCommand(TakePhoto);
            AddSignOnGlassCommand = new MvxAsyncCommand(AddSignOnGlass);
            ShowUserMessagesCommand = new MvxAsyncCommand(ShowUserMessages);
            ShowUserMessageHighPriorityCommand = new MvxAsyncCommand(ShowHighPriorityUserMessage);
        }

        protected IActivityRestService ActivityRestService => _activityRestService;

        protected ILogRestService LogRestService => _logRestService;

        public bool EnableProofOfDelivery
        {
            get => _enableProofOfDelivery;
            set => SetProperty(ref _enableProofOfDelivery, value);
        }

        public IList<ProofOfDeliveryTranslated> ProofOfDeliveries
        {
            get => _proofOfDeliveries;
            set => SetProperty(ref _proofOfDeliveries, value);
        }

        /// <summary>
        /// Selecting a proof of delivery changes which photo, signature, comment and address inputs
        /// apply. The setter therefore raises change notifications for every property derived from
        /// the selection.
        /// </summary>
        public ProofOfDeliveryTranslated SelectedProofOfDelivery
        {
            get => _selectedProofOfDelivery;
            set
            {
                SetProperty(ref _selectedProofOfDelivery, value);

                RaisePropertyChanged(() => MandatoryComment);
                RaisePropertyChanged(() => DisableComment);
                RaisePropertyChanged(() => HasOptionalFields);
                RaisePropertyChanged(() => HasMandatoryFields);
                RaisePropertyChanged(() => Activity);

                RaisePropertyChanged(() => PhotoAvailable);
                RaisePropertyChanged(() => PhotoMandatory);
                RaisePropertyChanged(() => PhotoOptional);
                RaisePropertyChanged(() => PhotoState);

                RaisePropertyChanged(() => SignOnGlassAvailable);
                RaisePropertyChanged(() => SignOnGlassMandatory);
                RaisePropertyChanged(() => SignOnGlassOptional);
                RaisePropertyChanged(() => SignOnGlassState);

                RaisePropertyChanged(() => SelectedProofOfDeliveryName);
                RaisePropertyChanged(() => RemarksHasValidationError);
                RaisePropertyChanged(() => MandatoryHouseNumberAndAddition);

                RaisePropertyChanged(() => EnableHouseNumberAndAddition);

                // When the new option offers no photo, any captured photo is dropped so departure
                // does not send it. A PhotoMissing marker left by an earlier failed validation is
                // also reset, so the error does not carry over to the new choice.
                if (!PhotoAvailable || PhotoState == PhotoState.PhotoMissing)
                {
                    _photo = null;
                    PhotoState = PhotoState.TakePhoto;
                }

                // Same rule for the signature: an option without sign-on-glass discards the held
                // signature, and a SignatureMissing marker goes back to AddSignature.
                if (!SignOnGlassAvailable || SignOnGlassState == SignOnGlassState.SignatureMissing)
                {
                    _signature = null;
                    SignOnGlassState = SignOnGlassState.AddSignature;
                }
            }
        }

        /// <summary>
        /// Null when no proof-of-delivery option is selected.
        /// </summary>
        public string SelectedProofOfDeliveryName => SelectedProofOfDelivery?.TranslatedName;

        public Activity Activity
        {
            get => _activity;
            // Every status-based flag and the notes-derived properties depend on the activity, so
            // each is re-raised when it is replaced.
            set
            {
                SetProperty(() => Activity, ref _activity, value);

                RaisePropertyChanged(() => IsOpen);
                RaisePropertyChanged(() => IsArrived);
                RaisePropertyChanged(() => IsDeparted);
                RaisePropertyChanged(() => IsCancelled);
                RaisePropertyChanged(() => ShowNavigateButton);
                RaisePropertyChanged(() => Notes);
                RaisePropertyChanged(() => NotesContainsUrl);
                RaisePropertyChanged(() => HasLastMile);
            }
        }

        public TourDetailsViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Virtual so a subclass can switch the screen to read-only cargo. Here it is always true,
        /// which makes Action confirm departure.
        /// </summary>
        public virtual bool EditableCargos => true;
        public bool NotEditableCargos => !EditableCargos;
        public bool ShowAddTaskButton => !Settings.AppSettings.HideAddTaskButton;
        protected Activity PreviousActivity { get; set; }
        public bool EnableNavigation { get; protected set; }
        public bool DisableTasks { get; protected set; }

        public string ActivityName => Activity.GetActivityName();
        /// <summary>
        /// Shows "Continue" once the stop has been arrived at, and "Arrival" otherwise.
        /// </summary>
        public string StartTaskLabel => IsArrived ? "Continue".Translate() : "Arrival".Translate();
        /// <summary>
        /// Editing needs a realisation activity on an accepted tour that belongs to the logged-in
        /// user.
        /// </summary>
        public bool Editable => IsAccepted && Activity?.ActivityType == Ixrono.Argus.Models.Enums.ActivityType.Realisation;
        /// <summary>
        /// With a null Activity the null-conditional chain yields null, which is not Accepted, so
        /// the user comparison is never reached.
        /// </summary>
        public bool IsAccepted => Activity?.Tour.Status == Ixrono.Argus.Models.Enums.Status.Accepted &&
                                  Activity.Tour.User.Id == AuthenticationService.User.Id;

        /// <summary>
        /// Empty when the stop has no cargo. Otherwise it is the activity type name, translated and
        /// upper-cased.
        /// </summary>
        public string ActivityType => HasCargo ? Activity?.ActivityType.ToString().TranslateToUpper() : "";

        /// <summary>
        /// Open and arrived also require acceptance and DetailsEnabled. A stop blocked by task
        /// sequence or cancellation therefore reports neither state.
        /// </summary>
        public bool IsOpen => IsAccepted && Activity?.Status == ActivityStatus.Open && DetailsEnabled;
        public bool IsArrived => IsAccepted && Activity?.Status == ActivityStatus.Arrived && DetailsEnabled;
        public bool IsOpenOrArrived => IsOpen || IsArrived;
        public bool ShowNavigateButton => !IsCancelled && EnableNavigation && (IsOpen || IsArrived);
        /// <summary>
        /// Unlike IsOpen and IsArrived, departure is read from the status alone, without the
        /// acceptance check.
        /// </summary>
        public bool IsDeparted => Activity?.Status == ActivityStatus.Departured;
        public bool IsDepartedOrCancelled => IsDeparted || IsCancelled;

        public string TimeFrame => Activity.GetTimeFrame(Settings.AppSettings.DateTimeFormat);
        public string PlannedDateTime => Activity.GetPlannedDateTime(Settings.AppSettings.DateTimeFormat);
        public bool IsCancelled => Activity?.IsCancelled ?? false;
        public bool HasEcmrNumber => !string.IsNullOrWhiteSpace(EcmrNumber);
        public string EcmrNumber => Activity?.EcmrNumber;
        public string AddressLine1 => Activity?.Address.AddressLine;

        /// <summary>
        /// The three parts are joined with spaces, so a missing part leaves a double or trailing
        /// space.
        /// </summary>
        public string AddressLine2 =>
            $"{Activity?.Address.PostalCode} {Activity?.Address.City} {Activity?.Address.Country}";

        /// <summary>
        /// Notes are hidden once the stop has departed.
        /// </summary>
        public bool ShowNotes => (Activity?.HasNotes ?? false) && !IsDeparted;
        public bool IsMutated => (Activity?.IsMutated ?? false) && !IsDepartedOrCancelled;
        /// <summary>
        /// Virtual. It is true when there are cargo view models, load carriers, or shipments on the
        /// activity.
        /// </summary>
        public virtual bool HasCargo => (Cargos?.Count > 0) || (LoadCarriers?.Count > 0) || Activity.HasShipments;
        public string Notes => Activity?.Notes;

        /// <summary>
        /// Joins house number, addition and details with single spaces, skipping blank parts. For
        /// example, "12", an empty addition and "back door" give "12 back door".
        /// </summary>
        public string DriverNotes
        {
            get
            {
                var values = new[]
                    {Activity?.HouseNumber.ToString(), Activity?.Addition, Activity?.Details };

                return string.Join(" ", values.Where(x => !string.IsNullOrWhiteSpace(x)));
            }
        }

        /// <summary>
        /// Shown only in read-only cargo mode, and only when there are driver notes or a selected
        /// proof-of-delivery name to show.
        /// </summary>
        public bool ReadOnlyInfoVisible =>
            !EditableCargos && (!string.IsNullOrWhiteSpace(DriverNotes) || !string.IsNullOrWhiteSpace(SelectedProofOfDeliveryName));

        public bool NotesContainsUrl => Activity?.Notes != null && UrlRegex.IsMatch(Activity.Notes);

        /// <summary>
        /// A photo needs both the selected option to allow it and the device media picker to
        /// support capture.
        /// </summary>
        public bool PhotoAvailable => (SelectedProofOfDelivery?.PhotoAvailable ?? false) &&
                                      _mediaPicker.IsCaptureSupported;

        /// <summary>
        /// A mandatory comment also marks the photo as mandatory for display. This matches
        /// ValidateInput, where a photo satisfies the mandatory-comment rule. Both cases still
        /// require PhotoAvailable.
        /// </summary>
        public bool PhotoMandatory => ((SelectedProofOfDelivery?.PhotoMandatory ?? false) || MandatoryComment) &&
                                      PhotoAvailable;

        /// <summary>
        /// Optional only when a photo is available but not required.
        /// </summary>
        public bool PhotoOptional => !PhotoMandatory && PhotoAvailable;

        public bool SignOnGlassAvailable => SelectedProofOfDelivery?.SignOnGlassAvailable ?? false;

        /// <summary>
        /// A mandatory signature also requires the option to offer sign-on-glass.
        /// </summary>
        public bool SignOnGlassMandatory => (SelectedProofOfDelivery?.SignOnGlassMandatory ?? false) &&
                                            SignOnGlassAvailable;

        public bool SignOnGlassOptional => !SignOnGlassMandatory && SignOnGlassAvailable;

        public string HouseNumber
        {
            get => _houseNumber;
            set => SetProperty(() => HouseNumber, ref _houseNumber, value);
        }

        public string Addition
        {
            get => _addition;
            set => SetProperty(() => Addition, ref _addition, value);
        }

        /// <summary>
        /// The default branch covers TakePhoto, the state with no photo held.
        /// </summary>
        public string PhotoText
        {
            get
            {
                switch (PhotoState)
                {
                    case PhotoState.PhotoMissing:
                        return "PhotoMissing".Translate();
                    case PhotoState.PhotoAdded:
                        return "PhotoAdded".Translate();
                    default:
                        return "AddPhoto".Translate();
                }
            }
        }

        /// <summary>
        /// The default branch covers AddSignature, the state with no signature held.
        /// </summary>
        public string SignOnGlassText
        {
            get
            {
                switch (SignOnGlassState)
                {
                    case SignOnGlassState.SignatureMissing:
                        return "SignOnGlassMissing".Translate();
                    case SignOnGlassState.SignatureAdded:
                        return "SignOnGlassAdded".Translate();
                    default:
                        return "AddSignOnGlass".Translate();
                }
            }
        }

        /// <summary>
        /// Built in LoadControlTowerSettings by splitting the control tower's dynamic fields on
        /// their Required flag. Both lists are null when the activity has no control-tower
        /// settings.
        /// </summary>
        public List<DynamicFieldViewModel> MandatoryFields { get; set; }
        public List<DynamicFieldViewModel> OptionalFields { get; set; }
        /// <summary>
        /// Virtual and not assigned here. HasCargo reads LoadCarriers through a null-conditional,
        /// so a null collection counts as empty.
        /// </summary>
        public virtual ObservableCollection<EcmrLoadCarrierViewModel> LoadCarriers { get; set; }
        public virtual ObservableCollection<EcmrFieldViewModel> EcmrFields { get; set; }

        /// <summary>
        /// DisableComment wins. An option that both disables and requires a comment yields false.
        /// </summary>
        public bool MandatoryComment => !DisableComment && (SelectedProofOfDelivery?.MandatoryComment ?? false);

        public bool DisableComment => SelectedProofOfDelivery?.DisableComment ?? false;

        /// <summary>
        /// True in editable mode when proof of delivery is enabled, a comment is required, any
        /// mandatory dynamic field exists, or a photo is required.
        /// </summary>
        public bool HasMandatoryFields => EditableCargos && (EnableProofOfDelivery || (MandatoryComment && !DisableComment) || MandatoryFields?.Count > 0 ||
                                                             PhotoMandatory);

        /// <summary>
        /// True in editable mode when the comment is neither required nor disabled (so it is
        /// optional), or when there are optional dynamic fields or an optional photo.
        /// </summary>
        public bool HasOptionalFields => EditableCargos && (!(MandatoryComment || DisableComment) || OptionalFields.Count > 0 || (PhotoAvailable && !PhotoMandatory));

        public string ProofOfDeliveryCaption { get; set; }

        public bool HasLastMile => Activity.LastMile?.Count > 0;

        public bool EnableHouseNumberAndAddition => SelectedProofOfDelivery?.EnableAddressNumberAndAddition ?? false;

        /// <summary>
        /// The house number can only be mandatory when the option enables the address inputs at
        /// all.
        /// </summary>
        public bool MandatoryHouseNumberAndAddition =>
            EnableHouseNumberAndAddition && (SelectedProofOfDelivery?.MandatoryAddressNumberAndAddition ?? false);

        /// <summary>
        /// Virtual gate for the stop's actions. With TaskSequenceMandatory on, a stop is enabled
        /// only when there is no previous stop or the previous stop has departed. For example, a
        /// previous stop still Arrived makes this false, so IsOpen, IsArrived and the navigate
        /// button all turn off.
        /// </summary>
        public virtual bool DetailsEnabled
        {
            get
            {
                var taskSequenceIsOk = !Resolve<IApplicationSettings>().AppSettings.TaskSequenceMandatory ||
                                       PreviousActivity == null ||
                                       PreviousActivity.Status == ActivityStatus.Departured;
                return !IsDeparted && !IsCancelled && !Activity.Tour.IsCancelled && taskSequenceIsOk;
            }
        }

        /// <summary>
        /// A second binding name for the same text. Writes go through Remarks, so the change
        /// notification is raised for Remarks.
        /// </summary>
        public string RemarksOptional
        {
            get => Remarks;
            set => Remarks = value;
        }

        public string Remarks
        {
            get => _remarks;
            set => SetProperty(() => Remarks, ref _remarks, value);
        }

        public bool RemarksHasValidationError
        {
            get => _remarksHasValidationError;
            set => SetProperty(() => RemarksHasValidationError, ref _remarksHasValidationError, value);
        }

        public ObservableCollection<CargoViewModel> Cargos
        {
            // Created on first read, so Cargos is never null for callers such as ValidateInput and
            // Scan.
            get => _cargos ?? (_cargos = new ObservableCollection<CargoViewModel>());
            set
            {
                // HasCargo counts cargo view models, so it is re-raised whenever the collection is
                // replaced.
                SetProperty(() => Cargos, ref _cargos, value);
                RaisePropertyChanged(() => HasCargo);
            }
        }

        public PhotoState PhotoState
        {
            get => _photoState;
            set
            {
                SetProperty(ref _photoState, value);
                RaisePropertyChanged(() => PhotoText);

                // A photo satisfies the comment-or-photo rule in ValidateInput, so adding one
                // clears a pending remarks error.
                if (PhotoState == PhotoState.PhotoAdded)
                {
                    RemarksHasValidationError = false;
                }
            }
        }

        public SignOnGlassState SignOnGlassState
        {
            get => _signOnGlassState;
            set
            {
                SetProperty(ref _signOnGlassState, value);
                RaisePropertyChanged(() => SignOnGlassText);
            }
        }

        /// <summary>
        /// Unread message count for this stop, set by LoadUnreadMessages.
        /// </summary>
        public int? CountMessages
        {
            get => _countMessages;
            set => SetProperty(() => CountMessages, ref _countMessages, value);
        }

        /// <summary>
        /// The stop options are shown when tasks can be added in editable mode, or when the
        /// user-message section is enabled.
        /// </summary>
        public bool ShowStopOptions => (EditableCargos && ShowAddTaskButton) || UserMessageSectionEnabled;

        /// <summary>
        /// A null count is treated as zero.
        /// </summary>
        public bool NotifyMessage => CountMessages.GetValueOrDefault(0) > 0;

        public IMvxCommand ConfirmArrivalCommand { get; protected set; }
        public IMvxCommand ConfirmDepartureCommand { get; protected set; }
        public IMvxCommand ShowDetailsCommand { get; protected set; }
        public IMvxCommand NavigateCommand { get; protected set; }
        public IMvxCommand AddCommand { get; }
        public IMvxCommand ActionCommand { get; }
        public IMvxCommand OpenNotesUrlCommand { get; }
        public IMvxCommand<Guid> ScanCommand { get; }
        public IMvxCommand TakePhotoCommand { get; }
        public IMvxCommand AddSignOnGlassCommand { get; }
        public IMvxCommand ShowUserMessagesCommand { get; }
        public IMvxCommand ShowUserMessageHighPriorityCommand { get; }

        /// <summary>
        /// The navigation parameter is kept in the bundle so ReloadFromBundle can restore it.
        /// Without it, OnResume would find no parameter and leave the screen.
        /// </summary>
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.SaveState<ActivityDetailsViewModel>(_initialParameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            _initialParameter = state.ReloadState<ActivityDetailsViewModel, ActivityDetailsRequest>();
        }

        /// <summary>
        /// Expects _initialParameter to be set already by Prepare or ReloadFromBundle. The
        /// subscription added here is removed in ViewDestroy once the view is finishing.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            // Assign initial values
            PreviousActivity = _initialParameter.PreviousActivity;
            ParentViewModel = _initialParameter.ParentViewModel;

            UpdateActivityDetails(_initialParameter.Activity);

            CheckAndToggleUserMessageSections();

            _userMessagePullService.UpdateUnReadUserMessages += LoadUnreadMessages;
        }

        public override void Prepare(ActivityDetailsRequest parameter)
        {
            _initialParameter = parameter;
        }

        /// <summary>
        /// The handler is detached only when the view is finishing. A view torn down for recreation
        /// keeps the subscription.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            if (viewFinishing)
            {
                _userMessagePullService.UpdateUnReadUserMessages -= LoadUnreadMessages;
            }
        }

        /// <summary>
        /// A missing parameter means the screen was resumed without its request. If this is the
        /// only view model on the stack it is replaced by the main screen, otherwise it closes.
        /// </summary>
        public override void OnResume()
        {
            if (_initialParameter == null)
            {
                if (Resolve<ICurrentViewModel>().ViewModelStackCount == 1)
                {
                    ClearStackAndShowViewModel<MainViewModel>();
                }
                else
                {
                    NavigationService.Close(this);
                }
            }

            base.OnResume();

            // Points the message pull service at this tour and stop, so unread-message updates
            // refer to it.
            if (Activity != null)
            {
                _userMessagePullService.SetFocus(Activity.Tour.Id, Activity.Id);
            }
        }

        /// <summary>
        /// Always returns false after its own handling, letting the default back navigation
        /// continue. Peek screens keep no state, and a missing activity just closes the screen.
        /// </summary>
        public override async Task<bool> OnBackPressed()
        {
            if (await base.OnBackPressed())
            {
                return true;
            }

            if (this is PeekActivityDetailsViewModel)
            {
                return false;
            }

            if (Activity == null)
            {
                await NavigationService.Close(this);
                return false;
            }

            // Only cargos whose quantity text parses as an int are saved, keyed by cargo id. For
            // example, "5" is kept while "" or "abc" is not. The photo is saved as the document.
            var activityState = new ActivityState
            {
                ActivityId = Activity.Id,
                Document = _photo,
                CargoQuantities = _cargos.Where(e =>
                        !string.IsNullOrEmpty(e.QuantityString) && int.TryParse(e.QuantityString, out _))
                    .ToDictionary(e => e.Id, e => e)
            };

            // Removing before adding replaces any earlier entry for the same activity, which Add
            // alone would reject as a duplicate key.
            if (ActivityStates.ContainsKey(Activity.Id))
            {
                ActivityStates.Remove(Activity.Id);
            }

            ActivityStates.Add(Activity.Id, activityState);

            return false;
        }

        /// <summary>
        /// Acts as a toggle. With no photo it captures one through the photo service (tagged
        /// "POD"), and a null result leaves the state as it was. With a photo it asks before
        /// deleting.
        /// </summary>
        public async Task TakePhoto()
        {
            if (_photo == null)
            {
                var document = await Resolve<IPhotoService>().TakePhoto("POD");

                if (document != null)
                {
                    _photo = document;
                    PhotoState = PhotoState.PhotoAdded;
                }
            }
            else
            {
                var confirm = await ShowConfirmDialog("ConfirmDeletePhoto", "Ok", "Cancel");

                if (confirm)
                {
                    _photo = null;
                    PhotoState = PhotoState.TakePhoto;
                }
            }
        }

        /// <summary>
        /// Acts as a toggle like TakePhoto. The signature screen receives the header text and
        /// returns a name and a document; only a non-null document is kept.
        /// </summary>
        public async Task AddSignOnGlass()
        {
            if (_signature == null)
            {
                var (name, document) = await NavigationService.Navigate<SignOnGlassViewModel, string, (string, Document)>(_signOnGlassHeaderText);

                if (document != null)
                {
                    _signOnGlassIdInformation = name;
                    _signature = document;
                    SignOnGlassState = SignOnGlassState.SignatureAdded;
                }
            }
            else
            {
                var confirm = await ShowConfirmDialog("ConfirmDeleteSignature", "Ok", "Cancel");

                if (confirm)
                {
                    _signOnGlassIdInformation = string.Empty;
                    _signature = null;
                    SignOnGlassState = SignOnGlassState.AddSignature;
                }
            }
        }

        /// <summary>
        /// Lets another screen hand over a photo. A null document leaves the current photo and
        /// state untouched.
        /// </summary>
        public void SetPhoto(Document document)
        {
            if (document != null)
            {
                _photo = document;
                PhotoState = PhotoState.PhotoAdded;
            }
        }

        public async Task DeletePhoto()
        {
            var confirm = await ShowConfirmDialog("ConfirmDeletePhoto", "Ok", "Cancel");

            if (confirm)
            {
                _photo = null;
                PhotoState = PhotoState.TakePhoto;
            }
        }

        /// <summary>
        /// Builds scan parameters for the stop's cargos and opens either the label-scan screen or
        /// the regular scan screen, depending on the tapped cargo. It then writes the returned
        /// scans back into the cargo view models. The activity is cast to PlanningActivity, so it
        /// must be of that type.
        /// </summary>
        public async Task Scan(Guid selectedCargoId)
        {
            var controlTowerSettings = GetControlTowerSettingsById(Activity.Tour?.ControlTowerId);

            var enableLabelScanning = !string.IsNullOrEmpty(Settings.AppSettings.CargoTypeLabelScanning);
            // The tapped cargo's shipment is used only to check its label-scanning setting.
            var shipment = Activity.Shipments.FirstOrDefault(x => x.Cargos.Any(z => z.Id == selectedCargoId));

            // With label scanning configured (a non-empty CargoTypeLabelScanning setting), every
            // cargo of every shipment is a candidate. Otherwise only cargos with a scan value are.
            // The dictionary is keyed by cargo id.
            var allCargos = enableLabelScanning
                ? ((PlanningActivity)Activity).Shipments.SelectMany(x => x.Cargos).ToDictionary(x => x.Id)
                : ((PlanningActivity)Activity).Shipments.SelectMany(e => e.Cargos).Where(e => !string.IsNullOrEmpty(e.ScanValue)).ToDictionary(e => e.Id);

            // Only cargo view models present in the candidate set are passed on. A quantity text
            // that does not parse becomes a null Quantity. Label scanning is decided per cargo
            // from its own shipment's type.
            var cargoList = Cargos.Where(e => allCargos.ContainsKey(e.Id)).Select(e => new CargoScanParameter
            {
                Id = e.Id,
                IsScanned = e.IsScanned,
                PlannedQuantity = allCargos[e.Id].PlannedQuantity,
                Quantity = int.TryParse(e.QuantityString, out var s) ? (int?)s : null,
                ScanValue = allCargos[e.Id].ScanValue,
                Reference = e.Reference,
                ScanMandatory = e.ScanMandatory,
                Name = e.TypeOfCargo,
                ShowScanValue = !controlTowerSettings.HideScanValueForCargoScanning,
                ScannedList = e.ScannedLabels,
                LabelScanningEnabled = enableLabelScanning && e.IsSettingEnabledForCargo(Activity.Shipments.First(x => x.Cargos.Any(z => z.Id == e.Id)).ShipmentType, Settings.AppSettings.CargoTypeLabelScanning)
            }).ToList();

            // Records the pre-scan quantity on each parameter as InitialQuantity.
            cargoList.ForEach(e => {
                e.InitialQuantity = e.Quantity;
            });

            var request = new CargoScanViewModelRequest(cargoList, selectedCargoId);

            // The label-scan screen is used when label scanning is configured and the tapped
            // cargo's shipment type enables it.
            if (enableLabelScanning && Cargos.First(x => x.Id == selectedCargoId).IsSettingEnabledForCargo(shipment.ShipmentType,
                Settings.AppSettings.CargoTypeLabelScanning))
            {
                var scannedEntities =
                await NavigationService.Navigate<CargoLabelScanViewModel, CargoScanViewModelRequest,
                        List<CargoScanParameter>>(
                        request);

                // A null result means the scan screen returned nothing, and all cargos stay as
                // they were.
                if (scannedEntities == null)
                {
                    return;
                }

                var cargoDictionary = Cargos.ToDictionary(e => e.Id);

                // Only cargos with at least one label are updated. The quantity becomes the label
                // count, so three scanned labels give a quantity of "3".
                foreach (var scannedCargo in scannedEntities.Where(x => x.ScannedList.Count > 0))
                {
                    if (cargoDictionary.TryGetValue(scannedCargo.Id, out var cargo))
                    {
                        cargo.ScannedLabels = scannedCargo.ScannedList;
                        cargo.QuantityString = scannedCargo.ScannedList.Count().ToString();
                        cargo.IsScanned = true;
                    }
                }
            }
            else
            {
                // The regular scanner receives only cargos without label scanning, so
                // label-scanned cargos are not offered there.
                request.CargoScanParameters = request.CargoScanParameters.Where(x => x.LabelScanningEnabled == false).ToList();

                var parameters =
                    await NavigationService.Navigate<CargoScanViewModel, CargoScanViewModelRequest,
                        List<CargoScanParameter>>(
                        request);

                if (parameters != null)
                {
                    var cargoDictionary = Cargos.ToDictionary(e => e.Id);

                    // Only cargos reported as scanned are updated, and their quantity is copied
                    // over. A null quantity leaves the quantity text null. The scanned and
                    // manual-entry flags are only ever set here, never cleared.
                    foreach (var cargo in parameters.Where(e => e.IsScanned))
                    {
                        if (cargoDictionary.TryGetValue(cargo.Id, out var cargoViewModel))
                        {
                            cargoViewModel.QuantityString = cargo.Quantity?.ToString();

                            if (cargo.IsScanned)
                            {
                                cargoViewModel.IsScanned = true;
                            }

                            if (cargo.IsManualEntry)
                            {
                                cargoViewModel.IsManualEntry = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In editable mode the main button confirms departure; otherwise it confirms arrival.
        /// </summary>
        public void Action()
        {
            if (EditableCargos)
            {
                ConfirmDepartureCommand.Execute();

                return;
            }

            ConfirmArrivalCommand.Execute();
        }

        public void OpenNotesUrl()
        {
            if (!NotesContainsUrl)
            {
                return;
            }

            var url = UrlRegex.Matches(Activity.Notes)[0].Value;

            if (url.StartsWithIgnoreCase("www."))
            {
                url = "https://" + url;
            }

            Resolve<IOpenExternalPlugin>().ShowWebPage(url);
        }

        /// <summary>
        /// Sets the static tour id before navigating. When the stop has last-mile points, those are
        /// tried first. If no navigation app opens them on Android and an install URL is
        /// configured, the user is offered the install. Declining, or any other platform, falls
        /// through to navigating to the address.
        /// </summary>
        public async Task StartNavigation(Activity activity)
        {
            TourDetailsViewModel.TourUniqueId = activity.Tour.Id;

            if (activity.LastMile?.Count > 0)
            {
                // Open navigation to directly to last mile points
                var opennavigation =
                    Resolve<INavigationPlugin>().OpenNavigationApp<TourDetailsViewModel>(activity.LastMile, activity.Address, activity.Name);

                if (opennavigation)
                {
                    return;
                }

                var settings = Resolve<IApplicationSettings>();
                if (settings.Platform == Utils.Platform.Android && settings.Configuration.SygicTruckInstallUrl.IsNotEmpty())
                {
                    var install = await ShowConfirmDialog(
                        "InstallSygicTruck",
                        "Yes",
                        "No");

                    if (install)
                    {
                        Resolve<IOpenExternalPlugin>().ShowInStore(settings.Configuration.SygicTruckInstallUrl, null);
                        return;
                    }
                }
            }

            // Missing coordinates count as 0. When address-based navigation is off and both values
            // are 0, navigation cannot start and a dialog explains why instead.
            double longitude = activity.Address?.Longitude ?? 0;
            double latitude = activity.Address?.Latitude ?? 0;

            if (!Resolve<IApplicationSettings>().AppSettings.EnableNavigationOnAddress && latitude == 0 && longitude == 0)
            {
                await ShowOkDialog(
                    "CantNavigateToLocation",
                    "Ok");
            }
            else
            {
                // Hands the address and stop name to the navigation plugin. A false result means
                // no navigation app was available.
                var opennavigation =
                    Resolve<INavigationPlugin>().OpenNavigationApp<TourDetailsViewModel>(activity.Address, activity.Name);

                if (!opennavigation)
                {
                    await ShowOkDialog(
                        "NavigationAppNotAvailable",
                        "Ok");
                }
            }
        }

        /// <summary>
        /// Needs a connection, because fresh activity details are fetched before the read-only peek
        /// screen opens. A failed fetch has already shown its error inside GetActivityDetails.
        /// </summary>
        public async Task ShowDetails(Activity currentActivity)
        {
            if (!Resolve<IConnectivityPlugin>().IsConnected)
            {
                ShowError("CouldNotLoadActivityDetails");

                return;
            }

            Activity activity;

            // The loading dialog is disposed at the end of the using block, before navigating, so
            // it is not left over the next screen.
            using (ShowLoadingDialog())
            {
                activity = await GetActivityDetails(currentActivity);

                if (activity == null)
                {
                    return;
                }

                _userMessagePullService.SetFocus(Activity.Tour.Id, Activity.Id);
            }

            await NavigationService.Navigate<PeekActivityDetailsViewModel, ActivityDetailsRequest, bool>(
                new ActivityDetailsRequest
                {
                    Activity = activity,
                    PreviousActivity = PreviousActivity,
                    ParentViewModel = ParentViewModel
                });
        }

        /// <summary>
        /// Fetches the latest activity state first. Only an Open stop is confirmed through the
        /// update service; a stop that has already arrived goes straight to its details screen. Any
        /// exception or false result shows an error and stops there.
        /// </summary>
        public async Task ConfirmArrival(Activity currentActivity)
        {
            Activity activity;

            using (ShowLoadingDialog())
            {
                activity = await GetActivityDetails(currentActivity);

                if (activity == null)
                {
                    return;
                }

                if (activity.Status == ActivityStatus.Open)
                {
                    bool result;

                    try
                    {
                        result = await UpdateService.ConfirmArrival(activity, activity.Tour.Id);
                    }
                    catch (Exception e)
                    {
                        LogRestService.LogError(
                            $"Could not confirm arrival {currentActivity.ActivityId}::{currentActivity.Id} - {e.Message} | {e.StackTrace}");

                        ShowError("ArrivalConfirmationFailed");

                        return;
                    }

                    if (!result)
                    {
                        ShowError("ArrivalConfirmationFailed");

                        return;
                    }

                    // Setting the local status lets the details screen that opens next show the
                    // arrived state without another fetch.
                    activity.Status = ActivityStatus.Arrived;
                }
            }

            await ShowDetailsViewModel(activity);
        }

        /// <summary>
        /// Validates first, then collects cargo quantities and dynamic field values, and sends
        /// everything with the photo and signature in one update call. Afterwards it returns to the
        /// tour, or offers to finish the tour when this was the last stop. Any exception is logged
        /// and shows a generic departure error.
        /// </summary>
        protected virtual async Task ConfirmDeparture()
        {
            try
            {
                if (!await ValidateInput())
                {
                    return;
                }

                // Only cargos whose quantity text parses as an int are sent. For example, "7" is
                // included while an empty field is left out of the request.
                var cargos = new List<CargoUpdateRequest>();

                foreach (var cargoViewModel in Cargos)
                {
                    if (int.TryParse(cargoViewModel.QuantityString, out var quantity))
                    {
                        cargos.Add(new CargoUpdateRequest
                        {
                            Id = cargoViewModel.Id,
                            Quantity = quantity,
                            IsScanned = cargoViewModel.IsScanned,
                            IsManualEntry = cargoViewModel.IsManualEntry,
                            ScannedLabels = cargoViewModel.ScannedLabels,
                            Temperature = cargoViewModel.Temperature
                        });
                    }
                }

                // Empty optional values are skipped, so a value already stored under the same key
                // is kept.
                foreach (var kvp in OptionalFields)
                {
                    if (!string.IsNullOrEmpty(kvp.Value))
                    {
                        UpdateDynamicFieldValue(kvp.Key, kvp.Value);
                    }
                }

                // Mandatory field values are copied the same way.
                foreach (var kvp in MandatoryFields)
                {
                    if (!string.IsNullOrEmpty(kvp.Value))
                    {
                        UpdateDynamicFieldValue(kvp.Key, kvp.Value);
                    }
                }

                using (ShowLoadingDialog())
                {
                    // Photo and signature travel in one document list, photo first; either one is
                    // left out when not held.
                    var photos = new List<Document>();

                    if (_photo != null)
                    {
                        photos.Add(_photo);
                    }

                    if (_signature != null)
                    {
                        photos.Add(_signature);
                    }

                    // The house number text is turned into a nullable int before sending.
                    var updateResult = await UpdateService.ConfirmDeparture(
                        Activity,
                        Activity.Tour.Id,
                        Remarks,
                        cargos,
                        SelectedProofOfDelivery,
                        DynamicFieldValues,
                        photos,
                        idInformation: _signOnGlassIdInformation,
                        houseNumber: HouseNumber.TryParseStringToNullableInt(),
                        addition: Addition);

                    if (!updateResult)
                    {
                        ShowError("DepartureConfirmationFailed");

                        return;
                    }

                    // After a successful departure the saved back-press state for this stop is no
                    // longer needed.
                    if (ActivityStates.ContainsKey(Activity.Id))
                    {
                        ActivityStates.Remove(Activity.Id);
                    }

                    // Stops other than the last one return to a fresh tour details stack. The last
                    // stop falls through to the finish-tour prompt after the loading dialog has
                    // closed.
                    if (!Activity.IsLastActivity)
                    {
                        await NavigationService.NavigateClearStack<TourDetailsViewModel>();

                        return;
                    }
                }

                await FinishTourConfirmation();
            }
            catch (Exception e)
            {
                LogRestService.LogError($"ConfirmDeparture failed for activity {Activity.Id}. Message: {e.Message}, StackTrace: {e.StackTrace}");
                ShowError("DepartureConfirmationFailed");
            }
        }

        /// <summary>
        /// Opens the add-cargo screen for this activity and reloads the details only when a cargo
        /// was added.
        /// </summary>
        public async Task AddCargo()
        {
            var result = await NavigationService.Navigate<AddCargoViewModel, Guid, bool>(Activity.Id);

            if (result)
            {
                Refresh(false);
            }
        }

        /// <summary>
        /// Inserts or overwrites, so the last value written for a key wins.
        /// </summary>
        public void UpdateDynamicFieldValue(string key, string value)
        {
            if (DynamicFieldValues.ContainsKey(key))
            {
                DynamicFieldValues[key] = value;
            }
            else
            {
                DynamicFieldValues.Add(key, value);
            }
        }

        /// <summary>
        /// Reloads the current activity by id. A failed call is logged and the screen keeps its
        /// current data.
        /// </summary>
        public override async Task Refresh(bool preventMultiRefresh = false)
        {
            Activity activity = null;

            try
            {
                using (ShowLoadingDialog())
                {
                    activity = await _activityRestService.GetActivity(Activity.Id);
                }
            }
            catch (Exception exception)
            {
                LogRestService.LogError($"Could not reload the activity {Activity.Id} | message: {exception.Message}");
            }

            if (activity != null)
            {
                UpdateActivityDetails(activity);
            }
        }

        /// <summary>
        /// Builds the cargo view models for the given activity and carries over entries the user
        /// has already made. It then loads the control-tower settings and sets Activity last, so
        /// its change notifications fire with cargos and settings already in place.
        /// </summary>
        private void UpdateActivityDetails(Activity activity)
        {
            // A non-blank comment already on the current activity is kept over the incoming one,
            // so a reload does not overwrite it.
            activity.Comment = string.IsNullOrWhiteSpace(Activity?.Comment) ? activity.Comment : Activity.Comment;
            // Temperature entry at cargo level is switched on by the settings of the tour's
            // control tower.
            var isTemperatureEnabled = AuthenticationService.ControlTowers.FirstOrDefault(x => x.Id == activity.Tour.ControlTowerId).Settings.ShowTemperatureAtCargo;
            var cargoList = activity.ConvertToCargoViewModels(ScanCommand, EditableCargos, Settings.AppSettings?.DateTimeFormat, Settings.AppSettings.CargoTypeLabelScanning, isTemperatureEnabled);

            foreach (var cargo in cargoList)
            {
                // Quantities typed on the current screen are carried onto the rebuilt cargo view
                // models by cargo id.
                var existingCargoViewModel = Cargos.FirstOrDefault(item => item.Id == cargo.Id);

                if (existingCargoViewModel != null)
                {
                    cargo.QuantityString = existingCargoViewModel.QuantityString;
                }
            }

            // Back-press state saved in ActivityStates wins over the quantities carried over
            // above, and it restores the photo and its state.
            if (ActivityStates.ContainsKey(activity.Id))
            {
                var activityState = ActivityStates[activity.Id];
                _photo = activityState.Document;
                PhotoState = _photo != null ? PhotoState.PhotoAdded : PhotoState.TakePhoto;

                foreach (var cargo in cargoList)
                {
                    if (activityState.CargoQuantities.TryGetValue(cargo.Id, out var activityStateCargo))
                    {
                        // Quantity, scan flags, labels and temperature are taken from the saved
                        // cargo view model.
                        cargo.QuantityString = activityStateCargo.QuantityValue.ToString();
                        cargo.IsScanned = activityStateCargo.IsScanned;
                        cargo.ScannedLabels = activityStateCargo.ScannedLabels;

                        cargo.Temperature = activityStateCargo.Temperature;
                        cargo.TemperatureEnabled = activityStateCargo.TemperatureEnabled;
                    }
                }
            }

            Cargos = new ObservableCollection<CargoViewModel>(cargoList);
            
            // Loading settings sets SelectedProofOfDelivery, whose setter may reset the photo and
            // signature for the new option.
            LoadControlTowerSettings(activity.Tour?.ControlTowerId);

            Activity = activity;
        }

        /// <summary>
        /// Applies the control tower's settings to the screen. The first proof-of-delivery option
        /// is selected by default. Without settings, navigation, tasks and proof of delivery are
        /// turned off and the field lists become null, while the caption and signature header keep
        /// their earlier values.
        /// </summary>
        protected void LoadControlTowerSettings(Guid? controlTowerId)
        {
            var controlTowerSettings = GetControlTowerSettingsById(controlTowerId);

            if (controlTowerSettings != null)
            {
                EnableNavigation = controlTowerSettings.EnableNavigation;
                DisableTasks = controlTowerSettings.DisableTasks;

                EnableProofOfDelivery = controlTowerSettings.EnableProofOfDelivery;
                ProofOfDeliveries = controlTowerSettings.ProofOfDeliveries?.Select(x => new ProofOfDeliveryTranslated(x))
                    .ToList();
                // Setting the selection fires the setter's cascade of change notifications, and
                // resets the photo and signature when they are unsupported.
                SelectedProofOfDelivery = ProofOfDeliveries?.FirstOrDefault();
                ProofOfDeliveryCaption = "ProofOfDelivery".Translate();

                MandatoryFields = controlTowerSettings.DynamicFields.Where(x => x.Required)
                    .Select(x => new DynamicFieldViewModel(x)).ToList();

                OptionalFields = controlTowerSettings.DynamicFields.Where(x => !x.Required)
                    .Select(x => new DynamicFieldViewModel(x)).ToList();

                _signOnGlassHeaderText = controlTowerSettings.SignOnGlassText;
            }
            else
            {
                EnableNavigation = false;
                DisableTasks = false;

                EnableProofOfDelivery = false;
                ProofOfDeliveries = null;
                SelectedProofOfDelivery = null;
                MandatoryFields = null;
                OptionalFields = null;
            }
        }

        /// <summary>
        /// Asks whether to close the tour. On yes the finish screen opens: an Accepted result
        /// closes this screen with true, and any other result resets to the main screen. On no this
        /// screen closes with true.
        /// </summary>
        protected async Task FinishTourConfirmation()
        {
            var confirmResult = await ShowConfirmDialog(
                "CloseTourMessage",
                "Yes",
                "No");

            if (confirmResult)
            {
                var finishResult = await this.NavigationService
                    .Navigate<FinishTourViewModel, FinishTourRequest, Status>(new FinishTourRequest
                    {
                        Id = Activity.Tour.Id,
                        TourId = Activity.Tour.TourId
                    });

                if (finishResult == Status.Accepted)
                {
                    // The true result lets the caller's ShowDetailsViewModel refresh the parent or
                    // return to tour details.
                    await this.NavigationService
                        .Close(this, true);
                }
                else
                {
                    await NavigationService
                        .NavigateClearStack<MainViewModel>();
                }

                return;
            }

            await NavigationService
                .Close(this, true);
        }

        /// <summary>
        /// Collects every failing rule instead of stopping at the first, and shows them together on
        /// one validation screen. Rules that have matching UI states also mark them (photo,
        /// signature, remarks, dynamic fields).
        /// </summary>
        protected async Task<bool> ValidateInput()
        {
            RemarksHasValidationError = false;
            var validationMessages = new List<string>();

            // When the option requires a photo, the comment rule below is not checked.
            if ((SelectedProofOfDelivery?.PhotoMandatory ?? false) && _photo == null)
            {
                // Photo is mandatory
                PhotoState = PhotoState.PhotoMissing;
                validationMessages.Add("MandatoryPhoto".Translate());
            }
            else if (MandatoryComment && string.IsNullOrWhiteSpace(Remarks) &&
                     _photo == null)
            {
                // A mandatory comment is satisfied by either a comment or a photo. The message
                // mentions the photo only when one can be taken.
                validationMessages.Add(PhotoAvailable ? "MandatoryCommentOrPhoto".Translate() : "MandatoryComment".Translate());
                RemarksHasValidationError = true;
            }

            // Only the house number is checked here; the addition is only limited in length
            // further down.
            if (MandatoryHouseNumberAndAddition && string.IsNullOrEmpty(HouseNumber))
            {
                validationMessages.Add("MandatoryHouseNumberAndAddition".Translate());
                RemarksHasValidationError = true;
            }

            // When quantities are required and any are blank, the scan rule is not checked. The
            // scan rule is also skipped for a NotDelivered option; for example, an undelivered
            // stop with an unscanned mandatory cargo passes.
            if (Settings?.AppSettings?.RealisedQuantityMandatory == true && Cargos.Any(x => string.IsNullOrEmpty(x.QuantityString)))
            {
                validationMessages.Add("MandatoryQuantity".Translate());
            }
            else if (SelectedProofOfDelivery?.DeliveryStatus != DeliveryStatus.NotDelivered)
            {
                if (Cargos.Any(e => e.ScanMandatory && !e.IsMandatoryScanCompleted))
                {
                    validationMessages.Add("MandatoryScan".Translate());
                }
            }

            if ((SelectedProofOfDelivery?.SignOnGlassMandatory ?? false) && _signature == null)
            {
                // Signature is mandatory
                SignOnGlassState = SignOnGlassState.SignatureMissing;
                validationMessages.Add("MandatorySignOnGlass".Translate());
            }

            // A mandatory field counts as filled when a non-blank value is present either in
            // DynamicFieldValues or on the field view model.
            if (MandatoryFields != null)
            {
                foreach (var dynamicField in MandatoryFields)
                {
                    DynamicFieldValues.TryGetValue(dynamicField.Key, out var value);

                    if (string.IsNullOrWhiteSpace(value) && string.IsNullOrWhiteSpace(dynamicField.Value))
                    {
                        validationMessages.Add("MandatoryField".Translate(dynamicField.Label));
                        dynamicField.HasValidationError = true;
                    }
                }
            }

            // Every cargo with temperature entry enabled needs a temperature.
            if (Cargos.Where(x => x.TemperatureEnabled).Any(x => x.Temperature == null))
            {
                validationMessages.Add("TemperatureObligated".Translate() ?? "");
            }

            // Remarks may hold up to 1000 characters, and the addition up to 20.
            if (Remarks?.Length > 1000)
            {
                validationMessages.Add("RemarksCharactersError".Translate());
            }

            if (Addition?.Length > 20)
            {
                validationMessages.Add("AdditionCharactersError".Translate());
            }

            // Labels are compared across all cargos. A label scanned on two cargos is reported
            // once, and every duplicate is listed comma-separated after the message.
            if (!string.IsNullOrEmpty(Settings.AppSettings.CargoTypeLabelScanning))
            {
                var duplicateCargos = Cargos.SelectMany(x => x.ScannedLabels).GroupBy(x => x).Where(x => x.Count() > 1).Select(x => x.Key);

                if (duplicateCargos.Any())
                {
                    validationMessages.Add($"{ "DuplicateCargos".Translate()} {string.Join(",", duplicateCargos)}");
                }
            }

            if (validationMessages.Count > 0)
            {
                await NavigationService.Navigate<ActivityValidationViewModel, ActivityValidationRequest, object>(new ActivityValidationRequest
                {
                    ValidationErrors = validationMessages
                });

                // Re-raising MandatoryFields lets the view pick up the HasValidationError flags
                // set above.
                await RaisePropertyChanged(() => MandatoryFields);

                return false;
            }

            // Reached only with no messages. It also refuses a photo or signature still marked
            // missing from an earlier validation.
            return PhotoState != PhotoState.PhotoMissing && SignOnGlassState != SignOnGlassState.SignatureMissing;
        }

        /// <summary>
        /// The eCMR number of the current Activity, not of the passed one, decides whether the eCMR
        /// details screen or the standard one opens.
        /// </summary>
        private async Task ShowDetailsViewModel(Activity activity)
        {
            if (activity == null)
            {
                return;
            }

            var result = false;

            if (HasEcmrNumber)
            {
                result = await NavigationService.Navigate<EcmrActivityDetailsViewModel, ActivityDetailsRequest, bool>(
                    new ActivityDetailsRequest
                    {
                        Activity = activity,
                        PreviousActivity = PreviousActivity,
                        ParentViewModel = ParentViewModel
                    });
            }
            else
            {
                result = await NavigationService.Navigate<ActivityDetailsViewModel, ActivityDetailsRequest, bool>(
                    new ActivityDetailsRequest
                    {
                        Activity = activity,
                        PreviousActivity = PreviousActivity,
                        ParentViewModel = ParentViewModel
                    });
            }


            // A true result from the child screen either resets to tour details when there is no
            // parent, or refreshes the parent tour.
            if (result)
            {
                if (ParentViewModel == null)
                {
                    await NavigationService.NavigateClearStack<TourDetailsViewModel>();
                }
                else
                {
                    ParentViewModel.Refresh(false);
                }
            }
        }

        /// <summary>
        /// Tours with single shipments on activities fetch by activity and first shipment id, which
        /// needs a PlanningActivity; other tours fetch by activity id. The last-stop flag is copied
        /// from the passed activity because ConfirmDeparture relies on it. Any failure is logged,
        /// shows an error and returns null.
        /// </summary>
        private async Task<Activity> GetActivityDetails(Activity currentActivity)
        {
            try
            {
                var activity = Activity.Tour.SingleShipmentsOnActivities
                    ? await _activityRestService.GetActivityByShipmentEcmr(currentActivity.Id,
                        ((PlanningActivity)currentActivity).Shipments.FirstOrDefault()?.Id)
                    : await _activityRestService.GetActivity(currentActivity.Id);
                activity.IsLastActivity = currentActivity.IsLastActivity;

                return activity;
            }
            catch (Exception e)
            {
                LogRestService.LogError($"Could not retrieve the activity details {currentActivity.ActivityId}::{currentActivity.Id} - {e.Message} | {e.StackTrace}");

                ShowError("CouldNotLoadActivityDetails");
            }

            return null;
        }

        /// <summary>
        /// Event handler from the message pull service. It counts unread messages for the given
        /// tour and activity; when none match, CountMessages keeps its previous value.
        /// </summary>
        private void LoadUnreadMessages(Guid tourId, Guid? activityId)
        {
            if (_userMessagePullService.UnReadUserMessages.Any(x => x.Tour.Id == tourId && activityId.HasValue && x.Activity != null && x.Activity.Id == activityId.Value))
            {
                CountMessages = _userMessagePullService.UnReadUserMessages.Count(x => x.Tour.Id == tourId && (activityId.HasValue && x.Activity != null && x.Activity.Id == activityId.Value));
                RaisePropertyChanged(() => NotifyMessage);
            }
        }

        /// <summary>
        /// Opens the important messages of the parent tour, so ParentViewModel must be set.
        /// </summary>
        private async Task ShowHighPriorityUserMessage()
        {
            var navigationParameter = new UserMessageParameter()
            {
                TourId = ParentViewModel.Tour.Id,
                ImportantMessage = true
            };

            await NavigationService.Navigate<UserMessageViewModel, UserMessageParameter, object>(navigationParameter);
        }

        /// <summary>
        /// Opens the messages for this stop, with the parent tour and control tower for context.
        /// </summary>
        private async Task ShowUserMessages()
        {
            var navigationParameter = new UserMessageParameter()
            {
                TourId = ParentViewModel.Tour.Id,
                ControlTowerId = ParentViewModel.Tour.ControlTowerId,
                ActivityId = this.Activity.Id,
                HeaderMessage = "StopMessages".Translate()
            };
            await NavigationService.Navigate<UserMessageViewModel, UserMessageParameter, object>(navigationParameter);
        }
    }
}
