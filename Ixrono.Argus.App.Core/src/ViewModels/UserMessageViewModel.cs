/*
 * Drives a chat screen for one conversation that is tied to a tour or activity, or opened from a
 * notification's thread. Initialize finds the tour's control tower and its standard messages,
 * fetches the conversation by thread or by tour and activity, and shows it oldest first. It then
 * reports incoming messages as read. The input is either typed text or a chosen standard message
 * with an optional sub option, and SendMessage builds a request from it, appends the returned
 * message and clears the input. After each load or append, the offered standard messages are
 * filtered again by whether the newest message came from this tablet and by whether the
 * conversation concerns an activity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels.Rows;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class UserMessageViewModel : ViewModelBase<UserMessageParameter>
    {
        private readonly IUserMessageRestService _userMessageRestService;
        /// <summary>
        /// Stays null unless Initialize gets a tour id and finds its control tower; while null,
        /// RefreshStandardMessages returns early and StandardMessages is never set.
        /// </summary>
        private List<UserMessageStandard> _standardUserMessages;
        /// <summary>
        /// Recomputed on each refresh from the newest message's source and the conversation type.
        /// </summary>
        private UserMessageStandardType _currentStandardType;
        /// <summary>
        /// Set by Initialize from the loaded tour; while null, RouteId falls back to the opening
        /// message's tour.
        /// </summary>
        private string _routeId;
        private ObservableCollection<UserMessageRowViewModel> _messages;
        private ObservableCollection<UserStandardMessageRowViewModel> _standardMessages;
        private UserStandardMessageRowViewModel _selectedStandardMessage;
        /// <summary>
        /// Typed text only; the InputMessage getter hides it while a standard message is selected.
        /// </summary>
        private string _inputMessage;

        public UserMessageViewModel(IUserMessageRestService userMessageRestService)
        {
            _userMessageRestService = userMessageRestService;
        }
   
        public string RouteMessage => GetHeaderMessage();
        public string RouteId
        {
            get => _routeId ?? InitialParameter.Message?.Tour?.TourId;
            set => SetProperty(ref _routeId, value);
        }
        public bool ImportantMessage => InitialParameter.ImportantMessage;

        public bool PhoneNumberAvailable => GetPhoneNumber().IsNotEmpty();

        /// <summary>
        /// Set by the view and invoked after the first load and after each appended message; a null
        /// callback is skipped.
        /// </summary>
        public Action LoadUserMessageToBottom { get; set; }

        public Action ClearFocus { get; set; }

        public bool ShowButton { get; set; }

        /// <summary>
        /// Marshals onto the main thread before appending, so a message delivered from another
        /// thread can be added to the bound collection.
        /// </summary>
        public Action<UserMessage, string> AddNewMessageAction => AddNewMessageOnMainThread;

        public ObservableCollection<UserMessageRowViewModel> Messages
        {
            get => _messages;
            set
            {
                // ShowInfo depends on the collection, so a new collection raises it; AddNewMessage
                // raises it itself because adding an item does not pass through this setter.
                SetProperty(ref _messages, value);
                RaisePropertyChanged(() => ShowInfo);
            }
        }

        public ObservableCollection<UserStandardMessageRowViewModel> StandardMessages
        {
            get => _standardMessages;
            set => SetProperty(ref _standardMessages, value);
        }

        public UserStandardMessageRowViewModel SelectedStandardMessage
        {
            get => _selectedStandardMessage;
            set
            {
                // InputMessage and ShowImageViewOnInput are both derived from the selection, so
                // both are raised again.
                SetProperty(ref _selectedStandardMessage, value);

                RaisePropertyChanged(() => InputMessage);
                RaisePropertyChanged(() => ShowImageViewOnInput);
            }
        }

        public string InputMessage
        {
            // A selection "Delayed" with the option "30 min" reads "Delayed 30 min", and the same
            // selection without an option reads "Delayed". With no selection, the typed text is
            // returned.
            get => SelectedStandardMessage != null ? (SelectedStandardMessage.SelectedOption == null ? SelectedStandardMessage.Message : SelectedStandardMessage.Message + " " + SelectedStandardMessage.SelectedOption.Message) : _inputMessage;
            // Only the typed text is stored, so the value read back stays the standard text until
            // the selection is cleared.
            set => SetProperty(ref _inputMessage, value);
        }

        public bool ShowImageViewOnInput => SelectedStandardMessage != null;

        /// <summary>
        /// Closing is blocked only while the opening message needs a reply, was not sent from
        /// this tablet and the last message in the conversation is not one from this tablet.
        /// </summary>
        private bool MandatoryReplyOpen =>
            InitialParameter.Message != null && InitialParameter.Message.ReplyMandatory &&
            InitialParameter.Message.Source != UserMessageSource.Tablet && Messages?.LastOrDefault()?.Source != UserMessageSource.Tablet;
        /// <summary>
        /// A null collection and an empty one both count as having no messages.
        /// </summary>
        public bool ShowInfo => Messages == null || Messages.None();
     
        public IMvxCommand SendMessageCommand { get; set; }

        public IMvxCommand CallControlTowerCommand { get; set; }

        public IMvxCommand CloseCommand { get; set; }

        public IMvxCommand<UserStandardMessageRowViewModel> SelectStandardMessageCommand { get; set; }

        public IMvxCommand ClearInputCommand { get; set; }

        /// <summary>
        /// Prepare runs before Initialize in MvvmCross, so every command exists before loading
        /// starts.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            SendMessageCommand = new MvxAsyncCommand(SendMessage);
            CallControlTowerCommand = new MvxCommand(CallControlTower);
            CloseCommand = new MvxAsyncCommand(Close);
            SelectStandardMessageCommand = new MvxAsyncCommand<UserStandardMessageRowViewModel>(SelectStandardMessage);
            ClearInputCommand = new MvxCommand(ClearInput);
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Guid.Empty means no tour, which leaves RouteId and the standard messages unset.
            if (InitialParameter.TourId != Guid.Empty)
            {
                var tour = await UpdateService.GetTourAsync(InitialParameter.TourId);
                // A null tour gives a null tower id, which matches no tower, so no standard
                // messages are loaded.
                var controlTower = AuthenticationService.ControlTowers.FirstOrDefault(x => x.Id == tour?.ControlTowerId);

                RouteId = tour?.TourId;
                _standardUserMessages = controlTower?.Settings.UserMessagesStandard;
            }

            var messages = new List<UserMessage>();

            // A notification takes precedence, so its thread is loaded even when a tour id is also
            // given; with neither, the list stays empty.
            if (InitialParameter.IsNotification)
            {
                messages = await _userMessageRestService.GetUserMessageBasedOnThreadId(InitialParameter.Message.ThreadId);
            }
            else if (InitialParameter.TourId != Guid.Empty)
            {
                messages = await _userMessageRestService.GetUserMessageBasedOnTourIdAndActivityId(InitialParameter.TourId, InitialParameter.ActivityId);
            }

            // Ascending send time makes the last row the newest, which MandatoryReplyOpen,
            // GetMessageInformation and GetCurrentStandardType all rely on.
            var rows = messages
                .OrderBy(x => x.Sent)
                .Select(userMessage => userMessage.ConvertToUserMessageRowModel(AuthenticationService.User, InputMessage))
                .ToList();
            
            // This must be assigned before RefreshStandardMessages, which reads Messages to choose
            // the standard type.
            Messages = new ObservableCollection<UserMessageRowViewModel>(rows);
            RefreshStandardMessages();
            LoadUserMessageToBottom?.Invoke();

            // The read status is reported after the screen is filled, using the raw messages
            // rather than the rows.
            await UpdateUserMessageStatuses(messages);
        } 

        private async Task SendMessage()
        {
            // A null result means nothing was entered, and CreateRequest has already shown the
            // error.
            var userMessage = await CreateRequest();

            if (userMessage == null)
            {
                return;
            }

            ResultContainer<UserMessage> result = null;

            // The loading dialog closes when the call returns, including when it throws.
            using (ShowLoadingDialog())
            {
                result = await _userMessageRestService.SendUserMessage(userMessage);
            }

            // A null result needs no error and leaves the input as it is. An error leaves it too,
            // so the driver can send the message again; otherwise the input is cleared.
            if (result == null) 
                return;

            if (result.HasErrors)
            {
                // Each error message appears on its own line.
                ShowError(string.Join("\r\n", result.ErrorMessages));
                return;
            }
            else
            {
                HandleSendUserMessageResponse(result.Result); 
            }

            // This runs after HandleSendUserMessageResponse so that AddNewMessage still receives
            // the sent text through InputMessage. It is also reached when the response holds no
            // message, in which case an error is shown and the input is still cleared.
            ClearInput();
        }

        /// <summary>
        /// A message without options is selected at once. Otherwise the sub option list is opened
        /// and awaited, and a cancelled choice (null) leaves the earlier selection in place. Both
        /// paths that navigate set RPCService.CurrentViewModel back to this view model.
        /// </summary>
        public async Task SelectStandardMessage(UserStandardMessageRowViewModel selectedStandardMessage)
        {
            if (selectedStandardMessage.Options == null ||selectedStandardMessage.Options.Count == 0 )
            {
                SelectedStandardMessage = selectedStandardMessage;

                return;
            }

            var answeredOption = await NavigationService.Navigate<UserMessageSubOptionsListViewModel, List<UserMessageOptionViewModel>, UserMessageOptionViewModel>(selectedStandardMessage.Options);

            if (answeredOption == null)
            {
                RPCService.CurrentViewModel = this;
                return;
            }

            // The option is stored on the row itself, so InputMessage appends its text and
            // CreateRequest sends it as the sub option.
            selectedStandardMessage.SelectedOption = answeredOption;
            SelectedStandardMessage = selectedStandardMessage;
            RPCService.CurrentViewModel = this;
        }

        private void HandleSendUserMessageResponse(UserMessage userMessage)
        {  
            if (userMessage == null)
            {
                ShowError("NoMessageResponseReceived");
            }
            else
            {
                // The current InputMessage becomes the text handed to the row conversion, before
                // ClearInput empties it.
                AddNewMessage(userMessage, InputMessage);
            }
        }

        private async Task<UserMessageBase> CreateRequest()
        {
            // Typed text must not be empty, but a selected standard message passes even without
            // typed text.
            if (SelectedStandardMessage == null && string.IsNullOrEmpty(InputMessage))
            {
                ShowError("NoMessageCanBeSent");

                return null;
            }

            // These come from the conversation itself, falling back to the opening message and
            // then to the navigation parameter.
            var (tourId, activityId, messageType, threadId) = GetMessageInformation();
            
            var tour = await UpdateService.GetTourAsync(tourId);
            var activity = tour?.Activities.FirstOrDefault(x => x.Id == activityId);

            // Only one of CustomMessage and StandardMessage is filled, depending on the selection.
            // The standard selection copies the id, text, priority and chosen sub option, while
            // the message's own priority is always Medium.
            return new UserMessageBase
            {
                Source = UserMessageSource.Tablet,
                Status = UserMessageStatus.Sent,
                CustomMessage = SelectedStandardMessage == null? InputMessage : null,
                Priority = UserMessagePriority.Medium,
                StandardMessage = SelectedStandardMessage == null? null : new UserMessageStandardSelection{ Id = SelectedStandardMessage.Id, Message = SelectedStandardMessage.Message, Priority = SelectedStandardMessage.Priority, SelectedSubOption = SelectedStandardMessage.SelectedOption == null? null: new UserMessageStandardSubOption{ Id = SelectedStandardMessage.SelectedOption.Id, Description = SelectedStandardMessage.SelectedOption.Message, Priority = SelectedStandardMessage.SelectedOption.Priority}},
                Type = messageType,
                Sender = new User { Id = AuthenticationService.User.Id, FirstName = AuthenticationService.User.FirstName, LastName = AuthenticationService.User.LastName },
                ThreadId = threadId,
                DeviceId = Mvx.IoCProvider.Resolve<IDeviceInfoPlugin>().DeviceId,
                Activity = activity.FromActivity(),
                Tour = TourReference.FromTour(tour)
            };
        }

        private void CallControlTower()
        {
            var phoneNumber = GetPhoneNumber();

            if (string.IsNullOrEmpty(phoneNumber))
            {
                ShowError("NoPhoneNumberAvailable");

                return;
            }

            var openExternalPlugin = Mvx.IoCProvider.Resolve<IOpenExternalPlugin>();

            // An error is shown when the plugin reports that the call could not be started.
            if (!openExternalPlugin.CallPhoneNumber(phoneNumber))
            {
                ShowError("CannotCall");
            }
        }

        private string GetPhoneNumber()
        {
            // A notification takes the control tower from the opening message's tour; otherwise it
            // comes from the parameter.
            var controlTowerId = InitialParameter.IsNotification ? InitialParameter.Message.Tour?.ControlTowerId
                : InitialParameter.ControlTowerId;

            // A missing id, an empty id, an unknown tower or an empty number all give null, which
            // turns PhoneNumberAvailable off.
            if (controlTowerId == null || controlTowerId == Guid.Empty)
            {
                return null;
            }

            var controlTower = AuthenticationService.ControlTowers.FirstOrDefault(x => x.Id == controlTowerId);

            if (controlTower == null || controlTower.Settings.PhoneNumber.IsEmpty())
            {
                return null;
            }

            return controlTower.Settings.PhoneNumber;
        }

        private async Task Close()
        {
            // Once a tablet message is appended it becomes the newest, and this check then lets
            // the screen close.
            if (MandatoryReplyOpen)
            {
                ShowError(Text.ShouldSendAMessage.Translate());

                return;
            }

            await NavigationService.Close(this);
        }

        private async Task UpdateUserMessageStatuses(List<UserMessage> userMessages)
        {
            // Only messages from the backend or history in New, Sent or Read status are reported.
            // Already read ones are included again.
            var unreadMessages = userMessages.Where(x => (x.Source == UserMessageSource.Backend
                           || x.Source == UserMessageSource.History) && (x.Status == UserMessageStatus.New
                                                                         || x.Status == UserMessageStatus.Sent ||
                                                                         x.Status == UserMessageStatus.Read))
                .ToList();

            // An empty selection skips the request.
            if (unreadMessages.Any())
            {
                await _userMessageRestService.UpdateUserMessagesStatusToRead(unreadMessages.Select(x => x.Id).ToList());
            } 
        }

        private void RefreshStandardMessages()
        {
            if (_standardUserMessages == null)
            {
                return;
            }

            _currentStandardType = GetCurrentStandardType();

            var standardMessages = _standardUserMessages
                                    .Where(x => x.TypeOfMessage == _currentStandardType)
                                    .Select(standardMessage => standardMessage.ConvertToUserStandardMessageRowModel()).ToList();

            StandardMessages = new ObservableCollection<UserStandardMessageRowViewModel>(standardMessages);
        }


        /// <summary>
        /// The first row's tour and activity win over the opening message, which wins over the
        /// parameter. For example, with no rows, no opening message and a null ActivityId, the type
        /// is Tour and the thread id is Guid.Empty.
        /// </summary>
        private (Guid tourId, Guid? activityId, UserMessageType messageType, Guid threadId) GetMessageInformation()
        {
            var tourId = Messages.FirstOrDefault()?.TourId ?? InitialParameter.Message?.Tour?.Id ?? InitialParameter.TourId;
            var activityId = Messages.FirstOrDefault()?.ActivityId ?? InitialParameter.Message?.Activity?.Id ?? InitialParameter.ActivityId;
            var messageType = activityId != null ? UserMessageType.Activity : UserMessageType.Tour;
            // The thread comes from the newest row, and Guid.Empty is sent when there are no rows.
            var threadId = Messages?.LastOrDefault()?.ThreadId ?? Guid.Empty;

            return (tourId, activityId, messageType, threadId);
        }

        private UserMessageStandardType GetCurrentStandardType()
        {
            var messageInfo = GetMessageInformation();

            // On an activity conversation whose newest message came from the backend, the result
            // is ProblemMessageActivity. If the conversation is empty or its newest message came
            // from this tablet, the NoProblem variant for the conversation type is used.
            return Messages == null || Messages.Any() == false || Messages.Last().Source == UserMessageSource.Tablet
                ? messageInfo.messageType == UserMessageType.Activity ? UserMessageStandardType.NoProblemMessageActivity : UserMessageStandardType.NoProblemMessageTour
                : messageInfo.messageType == UserMessageType.Activity ? UserMessageStandardType.ProblemMessageActivity : UserMessageStandardType.ProblemMessageTour;
        }

        private string GetHeaderMessage()
        {
            // An explicit header wins; the stop text needs both the parameter's activity id and
            // the opening message's activity id.
            if (InitialParameter.HeaderMessage.IsNotEmpty())
            {
                return InitialParameter.HeaderMessage;
            }

            if (InitialParameter.ActivityId != null && InitialParameter.Message?.Activity?.Id != null)
            {
                return Text.StopMessages.Translate();
            }

            return Text.RouteMessage.Translate();
        }

        private void ClearInput()
        {
            // The selection is cleared first so the getter returns typed text again, and then that
            // text is emptied.
            SelectedStandardMessage = null;
            InputMessage = string.Empty;
            ClearFocus?.Invoke();
        }

        private void AddNewMessageOnMainThread(UserMessage userMessage, string inputMessage = null)
        {
            InvokeOnMainThread(() => AddNewMessage(userMessage, inputMessage));
        }

        private void AddNewMessage(UserMessage userMessage, string inputMessage = null)
        {
            // The row is appended, and the standard messages are refreshed afterwards because the
            // newest message's source may have changed their type.
            Messages.Add(userMessage.ConvertToUserMessageRowModel(AuthenticationService.User, inputMessage));   
            RaisePropertyChanged(() => ShowInfo);
            RefreshStandardMessages();
            LoadUserMessageToBottom?.Invoke();
        }
    }
}
