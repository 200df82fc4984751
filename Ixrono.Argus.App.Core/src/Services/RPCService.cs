/*
 * Keeps a SignalR hub connection for the signed-in user and turns pushed messages into dialogs and
 * notifications. Start builds the connection over long polling, subscribes both message handlers,
 * connects and registers the user name, while Stop unhooks and disposes it. When the connection
 * closes, Restart waits ten minutes and then restarts or rebuilds it. Hub messages are shown one
 * at a time, because _messageDisplayed is set when a dialog opens, cleared once the read
 * confirmation is handled, and later messages poll until it clears. User messages become
 * notifications only for in-process tours whose control tower enables them.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using MvvmCross;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models.Hub;
using System.Linq;
using Ixrono.Argus.Models;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.Services
{
    public class RPCService : IRPCService
    {
        private readonly IRestConfig _restConfig;
        private readonly ILogRestService _logRestService;
        private readonly IUserMessageRestService _userMessageRestService;
        private readonly IUpdateService _updateService;
        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// Guards Start against building a second connection; set before connecting and reset by
        /// Stop, including after a failed start.
        /// </summary>
        private bool _started;
        /// <summary>
        /// True while a hub message dialog is open; cleared by HandleConfirmation or when showing
        /// the message fails.
        /// </summary>
        private bool _messageDisplayed;

        private HubConnection _hubConnection;
        private IHubProxy _proxy;

        public RPCService(IRestConfig restConfig, ILogRestService logRestService, IUserMessageRestService userMessageRestService, IUpdateService updateService, IAuthenticationService authenticationService)
        {
            _restConfig = restConfig;
            _logRestService = logRestService;
            _userMessageRestService = userMessageRestService;
            _updateService = updateService;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// Refreshed after a hub message that asks for it, and given incoming user messages when it
        /// is a UserMessageViewModel.
        /// </summary>
        public IRefreshableViewModel CurrentViewModel { get; set; }

        public async Task Start()
        {
            // Without credentials nothing is started, and a later Start call can try again.
            if (_started || _restConfig.Credentials == null) return;

            _logRestService.LogInfo("RPCService starting...");

            try
            {
                //If anything goes wrong, this must be set to false
                _started = true;

                // The hub URL is the configured base URL plus the environment, e.g. "base" and
                // "test" give "base/test".
                _hubConnection = new HubConnection(_restConfig.Url + "/" + _restConfig.Environment);
                // A dropped connection calls Restart, so reconnecting needs no outside call to
                // Start.
                _hubConnection.Closed += Restart;
                _proxy = _hubConnection.CreateHubProxy(RPC.Hub);

                _proxy.On<HubMessage>(RPC.ShowMessage, ShowMessage);
                _proxy.On<UserMessage>(RPC.ShowUserMessage, ShowUserMessage);

                // Registration needs a live connection, so it runs only after the start completes.
                await _hubConnection.Start(new LongPollingTransport());
                await Register();

                _logRestService.LogInfo("RPCService started successfully on client");
            }
            catch (Exception ex)
            {
                _logRestService.LogInfo("Unknown error occured in RPCService, should be started again: " + ex.Message);
                // The failed connection is unhooked and disposed before a later Start makes a new one.
                Stop();
            }
        }

        public void Stop()
        {
            try
            {
                if (_hubConnection != null)
                {
                    // Unhooked before Dispose so closing the connection here does not schedule a
                    // Restart.
                    _hubConnection.Closed -= Restart;
                    _hubConnection.Dispose();
                }
            }
            catch { }

            _hubConnection = null;
            _proxy = null;
            _started = false;
        }

        private async void Restart()
        {
            try
            {
                // 600000 ms is ten minutes between the close and the reconnect attempt.
                await Task.Delay(600000);

                // A Stop in the meantime leaves no connection, so Start builds a new one;
                // otherwise the same connection is restarted and the user registered again.
                if (_hubConnection == null) await Start();
                else
                {
                    await _hubConnection.Start();
                    await Register();
                }

                _logRestService.LogInfo("Connection with Hub successfully restarted on client");
            }
            catch (Exception ex)
            {
                // we just catch it...
                _logRestService.LogInfo("Connection with Hub could not be restarted: " + ex.Message);
            }
        }

        private async void ShowMessage(HubMessage message)
        {
            try
            {
                while (_messageDisplayed) await Task.Delay(2000);

                // A message reaches this line only after any earlier dialog is confirmed, because
                // the loop above checks again every two seconds.
                _messageDisplayed = true;

                // Values holds the message parameters separated by '~', e.g. "12~Amsterdam" gives
                // two arguments for the translated message.
                object[] messageParameters = message.Values?.Split('~');

                // With an extra button URL the dialog becomes a confirm whose cancel button opens
                // that page; the confirmation is sent for either choice.
                if (!string.IsNullOrWhiteSpace(message.ExtraButtonUrl))
                {
                    var alertconfig = new ConfirmConfig
                    {
                        OkText = Text.Ok.Translate(),
                        CancelText = (message.ExtraButtonText ?? Text.MoreInfo).Translate(),
                        AndroidStyleId = Mvx.IoCProvider.Resolve<IApplicationSettings>().CustomDialogTheme,
                        Title = message.Title.Translate(),
                        Message = message.Message.Translate(messageParameters),
                        OnAction = async okSelected =>
                        {
                            await HandleConfirmation(message);
                            if (!okSelected) Mvx.IoCProvider.Resolve<IOpenExternalPlugin>().ShowWebPage(message.ExtraButtonUrl);
                        }
                    };

                    Mvx.IoCProvider.Resolve<IUserDialogs>().Confirm(alertconfig);
                }
                else
                {
                    var alertconfig = new AlertConfig
                    {
                        OkText = Text.Ok.Translate(),
                        AndroidStyleId = Mvx.IoCProvider.Resolve<IApplicationSettings>().CustomDialogTheme,
                        Title = message.Title.Translate(),
                        Message = message.Message.Translate(messageParameters),
                        OnAction = async () => await HandleConfirmation(message)
                    };

                    Mvx.IoCProvider.Resolve<IUserDialogs>().Alert(alertconfig);
                }
            }
            catch (Exception ae)
            {
                _logRestService.LogInfo(string.Format("Could not display the message {0}: {1}", message.MessageId, ae.Message));
                // Freed so later messages are not blocked forever when this one could not be
                // shown.
                _messageDisplayed = false;
            }
        }

        private async void ShowUserMessage(UserMessage message)
        {
            try
            {
                // Tours from the first call are tried first; only when none of them is in process
                // is the list fetched again with true.
                var tours = (await _updateService.GetToursAsync(false))?.Where(x => x.Status == Status.InProcess).ToList() ?? new List<Tour>();
                if (!tours.Any())
                {
                    tours = (await _updateService.GetToursAsync(true))?.Where(x => x.Status == Status.InProcess).ToList();
                }

                var tour = tours?.FirstOrDefault(e => e.Id == message.Tour?.Id);
                // Messages for tours that are not in process are dropped, including the view model
                // update below.
                if (tour == null) return;

                var controlTower = _authenticationService.ControlTowers.FirstOrDefault(e => e.Id == tour.ControlTowerId);
                // Both settings must match; a missing control tower makes the comparisons fail, so
                // no notification is shown.
                if (controlTower?.Settings.DisableUserMessageNotifications == false && controlTower?.Settings.EnableUserMessages == true)
                {
                    Mvx.IoCProvider.Resolve<INotificationPlugin>().ShowUserMessage(message);
                    // Marked viewed before sending the update; a failed update is only logged and
                    // does not stop the view model update.
                    message.Status = UserMessageStatus.Viewed;

                    try
                    {
                        await _userMessageRestService.UpdateUserMessage(message);
                    }
                    catch (Exception ae)
                    {
                        _logRestService.LogInfo(string.Format("UserMessage could not be updated {0}: {1}", message.Id, ae.Message));
                    }
                }

                (CurrentViewModel as UserMessageViewModel)?.AddNewMessageAction(message, null);
            }
            catch (Exception ae)
            {
                _logRestService.LogInfo(string.Format("Could not display the message {0}: {1}", message.Id, ae.Message));
            }
        }

        /// <summary>
        /// Sends the read confirmation and, if the message asks for it, refreshes CurrentViewModel;
        /// _messageDisplayed is cleared on every path so the next waiting message can be shown.
        /// </summary>
        private async Task HandleConfirmation(HubMessage message)
        {
            // A stopped service sends no confirmation, but the next message may still be shown.
            if (_proxy == null)
            {
                _messageDisplayed = false;
                return;
            }
            try
            {
                var currentUserName = _authenticationService.User?.Username;
                await _proxy.Invoke(RPC.ReceiveConfirmation, currentUserName, message.MessageId);
                if (message.Refresh)
                {
                    try
                    {
                        if (CurrentViewModel != null)
                            await CurrentViewModel.Refresh(true);
                    }
                    catch (Exception ex)
                    {
                        _logRestService.LogInfo("Could not refresh the currentViewModel: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                _logRestService.LogError("Could not send the read confirmation to the control Tower: " + ex.Message);
            }

            _messageDisplayed = false;
        }

        /// <summary>
        /// Sends the current user name to the hub; does nothing before Start has created the proxy,
        /// and errors are only logged.
        /// </summary>
        public async Task Register()
        {
            if (_proxy == null)
                return;

            try
            {
                string currentUserName = _authenticationService.User?.Username;
                await _proxy.Invoke(RPC.Register, currentUserName);
            }
            catch (Exception ex)
            {
                _logRestService.LogInfo("Could not register the current user: " + ex.Message);
            }
        }
    }
}
