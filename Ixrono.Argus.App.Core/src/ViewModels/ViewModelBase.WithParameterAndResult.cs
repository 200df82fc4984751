/*
 * Abstract base for MvvmCross navigation view models that take a parameter and return a result. It
 * resolves shared services from the IoC container in Prepare, builds the navigation commands
 * there, and offers dialog helpers and tour actions (accept, finish, undo) to derived view models.
 * Members that use services or commands depend on Prepare having run first. Tour actions usually
 * follow the same chain: a confirmation from YesNoDialogViewModel (which returns a bool), then a
 * service call, then a status change and callbacks. Failures are reported through ShowError, which
 * uses the server-supplied error configuration to choose between a plain alert and one with a help
 * link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Exceptions;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public abstract class ViewModelBase<TViewModelParameter, TViewModelReturn>
		: MvxNavigationViewModel<TViewModelParameter, TViewModelReturn>, IRefreshableViewModel, IViewModel
	{
		private string _title;
		private bool _userMessageSectionEnabled;

		/// <summary>
		/// Static in a generic class, so each closed combination of parameter and return type holds
		/// its own cached binder; TextSource creates it on first read.
		/// </summary>
		private static IMvxLanguageBinder _textSource;

		private IUserDialogs _dialogService;
		private IRestConfig _restConfig;

		/// <summary>
		/// Logging and navigation are resolved from the global provider, so derived classes can use
		/// parameterless constructors.
		/// </summary>
		protected ViewModelBase() : base(
			MvxIoCProvider.Instance.Resolve<IMvxLogProvider>(),
			MvxIoCProvider.Instance.Resolve<IMvxNavigationService>())
		{
		}

		/// <summary>
		/// Resolves a registered service; usable from field initialisers.
		/// </summary>
		protected static T Resolve<T>() where T : class => MvxIoCProvider.Instance.Resolve<T>();

		/// <summary>
		/// Services and commands stay null until this runs, so bindings or calls made before
		/// Prepare find no service or command.
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			AuthenticationService = MvxIoCProvider.Instance.Resolve<IAuthenticationService>();
			UpdateService = MvxIoCProvider.Instance.Resolve<IUpdateService>();
			RPCService = MvxIoCProvider.Instance.Resolve<IRPCService>();
			TemporaryCacheService = MvxIoCProvider.Instance.Resolve<ITemporaryCacheService>();
			TourRestService = MvxIoCProvider.Instance.Resolve<ITourRestService>();
			Settings = MvxIoCProvider.Instance.Resolve<IApplicationSettings>();
			InternalSettings = MvxIoCProvider.Instance.Resolve<IInternalSettings>();
			_dialogService = MvxIoCProvider.Instance.Resolve<IUserDialogs>();
			_restConfig = MvxIoCProvider.Instance.Resolve<IRestConfig>();

			LogOutCommand = new MvxAsyncCommand(SignOut);
			// OnBackPressed returns true when the view model handled back itself; only a false
			// result closes this view model.
			BackCommand = new MvxAsyncCommand(
				async () =>
				{
					bool result = await OnBackPressed();

					if (!result)
					{
						await NavigationService.Close(this);
					}
				});
			OpenSettingsCommand = new MvxAsyncCommand(OpenSettings);
			OpenSubSettingsCommand = new MvxAsyncCommand(OpenSubSettings);
			AllUserMessageCommand = new MvxAsyncCommand(ShowAllUserMessages);
		}

		public IMvxAsyncCommand BackCommand { get; set; }
		public IMvxAsyncCommand LogOutCommand { get; private set; }
		public IMvxCommand RefreshCommand { get; set; }
		public IMvxAsyncCommand OpenSettingsCommand { get; private set; }
		public IMvxAsyncCommand OpenSubSettingsCommand { get; private set; }
		public IMvxAsyncCommand AllUserMessageCommand { get; private set; }

		public virtual string Title
		{
			get => _title;
			set => SetProperty(() => Title, ref _title, value);
		}

		public bool UserMessageSectionEnabled
		{
			get
			{
				return _userMessageSectionEnabled;
			}

			set
			{
				SetProperty(() => UserMessageSectionEnabled, ref _userMessageSectionEnabled, value);
			}
		}

		/// <summary>
		/// Translated again on every read rather than cached.
		/// </summary>
		public string LogOutText => "LogOut".Translate();

		public string RefreshText => "Refresh".Translate();

		public bool RefreshEnabled { get; set; }
		public IMvxLanguageBinder TextSource
		{
			get
			{
				// Built on first read from the general namespace and default translations, then
				// reused.
				return _textSource ?? (_textSource = new MvxCustomLanguageBinder(Languages.GeneralNamespace, Languages.DefaultTranslations));
			}
		}

		/// <summary>
		/// Reads and writes go straight to InternalSettings, so the value is shared with every
		/// other reader of that setting and needs Prepare to have run.
		/// </summary>
		public virtual bool FilterOnVehicle
		{
			get
			{
				return InternalSettings.FilterOnVehicle;
			}

			set
			{
				InternalSettings.FilterOnVehicle = value;
			}
		}

		public virtual bool DisableFilterOnVehicle
		{
			get;
			set;
		}

		protected IUpdateService UpdateService
		{
			get;
			private set;
		}
		protected IRPCService RPCService
		{
			get;
			private set;
		}
		protected ITemporaryCacheService TemporaryCacheService
		{
			get;
			private set;
		}
		protected IAuthenticationService AuthenticationService
		{
			get;
			private set;
		}
		protected ITourRestService TourRestService
		{
			get;
			private set;
		}
		protected IApplicationSettings Settings
		{
			get;
			set;
		}
		protected IInternalSettings InternalSettings
		{
			get;
			private set;
		}

		/// <summary>
		/// Default reports back as not handled, so BackCommand closes the view model.
		/// </summary>
		public virtual async Task<bool> OnBackPressed()
		{
			return await Task.FromResult(false);
		}

		/// <summary>
		/// Re-resolves the RPC service and sets its CurrentViewModel, so the most recently resumed
		/// view model is the one registered there.
		/// </summary>
		public virtual void OnResume()
		{
			RPCService = MvxIoCProvider.Instance.Resolve<IRPCService>();
			if (RPCService != null)
			{
				RPCService.CurrentViewModel = this;
			}
		}

		public virtual void OnCreate()
		{
		}

		/// <summary>
		/// Returns the user's answer to the confirmation, not whether sign-out succeeded:
		/// exceptions in the sequence are swallowed. Services for accepted-tour tracking are
		/// stopped on a background task that is not awaited, then RPC is stopped, credentials and
		/// cached tours are cleared, and login replaces the navigation stack.
		/// </summary>
		public async Task<bool> SignOut()
		{
			var result = await ShowConfirmDialog("ConfirmSignOutMessage");
			if (result)
			{
				try
				{
					_ = Task.Run(() => UpdateService?.StopServices(LocationTrackingType.AcceptedTour, true));
					RPCService?.Stop();
					_restConfig.Credentials = null;

					if (UpdateService != null)
					{
						UpdateService.Tours = null;
					}

					await NavigationService.NavigateClearStack<LoginViewModel>();
				}
				catch
				{
					//ignore
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null both for a null id and for an id that matches no control tower.
		/// </summary>
		protected ControlTowerApp GetControlTowerById(Guid? id)
		{
			if (id.HasValue)
			{
				return AuthenticationService.ControlTowers.FirstOrDefault(x => x.Id == id.Value);
			}

			return null;
		}

		protected ControlTowerSettings GetControlTowerSettingsById(Guid? id)
		{
			if (id.HasValue)
			{
				return AuthenticationService.ControlTowers.FirstOrDefault(x => x.Id == id.Value)?.Settings;
			}

			return null;
		}

		protected async Task OpenSettings()
		{
			await NavigationService.Navigate<SettingsViewModel>();
		}

		protected async Task CreateTour()
		{
			// Opens the tour scan with an empty list; the returned Guid is discarded.
			await NavigationService.Navigate<TourScanViewModel, List<TourScanResult>, Guid>(new List<TourScanResult>());
		}

		private async Task OpenSubSettings()
		{
			await NavigationService.Navigate<SubSettingsViewModel>();
		}

		private async Task ShowAllUserMessages()
		{
			await NavigationService.Navigate<AllUserMessagesViewModel>();
		}

		protected async Task<bool> CheckTourAcceptConditions(Tour tour)
		{
			return await CheckTourAcceptConditions(new List<Tour>() { tour });
		}

		/// <summary>
		/// Checks run in order and the first failure shows its error and returns false: null tours,
		/// acceptance window, background location permission, then GPS. Window example: with
		/// AcceptTourWindowInHours 2 and a tour dated 15:00, at 12:00 the check sees 13:00 &gt;
		/// 12:00 and reports TooEarly; at 13:30 it passes. A window of zero or less, or a tour
		/// without a date, skips this check, and an empty list passes the first two checks.
		/// </summary>
		protected async Task<bool> CheckTourAcceptConditions(List<Tour> tours)
		{
			if (tours.Any(x => x == null))
			{
				MvxIoCProvider.Instance.Resolve<ILogRestService>().LogError("Could not accept Tour. Tour was null.");
				ShowError("TourWasNull");
				return false;
			}

			var maxHoursBeforeStart = Settings.AppSettings.AcceptTourWindowInHours;

			if (maxHoursBeforeStart > 0
				&& tours.Any(x => x.Date.HasValue && x.Date.Value.AddHours(-1 * maxHoursBeforeStart) > DateTime.Now))
			{
				ShowError("TooEarly", null, maxHoursBeforeStart);
				return false;
			}

			var appInfoPlugin = MvxIoCProvider.Instance.Resolve<IAppInfoPlugin>();

			var gotPermission = await appInfoPlugin.RequestAndWaitForPermission(Permission.LocationBackground);

			if (!gotPermission)
			{
				ShowError("LocationNeededToAcceptTour");
				return false;
			}

			if (!MvxIoCProvider.Instance.Resolve<IDeviceInfoPlugin>().GpsEnabled)
			{
				ShowError("GpsIsNotEnabled");
				return false;
			}

			// Any exception raised here makes the check return false.
			try
			{
				if (_restConfig.Credentials != null && MvxIoCProvider.Instance.Resolve<IBLEService>().IsBluetoothRequired(tours))
				{
				}
			}
			catch (TourHasInvalidControlTowerIdException)
			{
				return false;
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The status is set to Started before the server call so beforeAcceptCallback already sees
		/// it, and reverts to NotStarted when UpdateService.AcceptTour reports failure. Declining
		/// the confirmation returns without invoking any callback.
		/// </summary>
		public async Task AcceptTour(Tour tour, Action beforeAcceptCallback = null, Action afterAcceptCallback = null, Action failedAcceptCallback = null)
		{
			var confirm = await NavigationService.Navigate<YesNoDialogViewModel, YesNoDialogConfig, bool>(new YesNoDialogConfig
			{
				Message = "ConfirmAcceptRoute".Translate(),
				Yes = "Accept".Translate(),
				No = "Cancel".Translate()
			});

			if (!confirm)
			{
				return;
			}

			tour.Status = Status.Started;
			beforeAcceptCallback?.Invoke();

			var result = await UpdateService.AcceptTour(tour.Id);

			if (!result)
			{
				tour.Status = Status.NotStarted;

				failedAcceptCallback?.Invoke();

				return;
			}

			afterAcceptCallback?.Invoke();
		}

		/// <summary>
		/// Returns Started to mean the tour was not finished, whether the tour is null or has
		/// unfinished activities. Otherwise it returns whatever status FinishTourViewModel yields.
		/// </summary>
		public async Task<Status> FinishTour(Tour tour)
		{
			if (tour == null)
			{
				MvxIoCProvider.Instance.Resolve<ILogRestService>().LogError("Could not FinishTour. Tour was null.");
				return Status.Started;
			}

			if (MvxIoCProvider.Instance.Resolve<IApplicationSettings>().AppSettings.CheckActivitiesOnFinishTour)
			{
				var t = tour;
				// With no local activities, the tour is fetched from the server; if that fetch
				// returns null, the activity check is skipped and finishing proceeds.
				if (tour.Activities == null || !tour.Activities.Any())
				{
					t = await TourRestService.GetTourAsync(tour.Id);
				}

				if (t != null && t.Activities.Any(x => x.Status != ActivityStatus.Finished))
				{
					await ShowOkDialog("UnfinishedActivities");
					return Status.Started;
				}
			}

			// The planned vehicle number is used when it is non-empty; for example, an empty
			// PlannedVehicleNumber with TourId "A1" sends "A1".
			var id = string.IsNullOrEmpty(tour.PlannedVehicleNumber) ? tour.TourId : tour.PlannedVehicleNumber;
			var parameter = new FinishTourRequest() { Id = tour.Id, TourId = id };
			return await NavigationService.Navigate<FinishTourViewModel, FinishTourRequest, Status>(parameter);
		}

		/// <summary>
		/// Finished tours get the reopen prompt and others the undo prompt. The same result
		/// variable holds both the dialog answer and the server reply, so a declined dialog and a
		/// failed undo both leave the status unchanged. The task returned by callbackOnSuccess is
		/// not awaited.
		/// </summary>
		public async Task UndoTour(Tour tour, Func<System.Threading.Tasks.Task> callbackOnSuccess)
		{
			if (tour == null)
			{
				MvxIoCProvider.Instance.Resolve<ILogRestService>().LogError("Could not reopen the Tour. Tour was null.");
				ShowError("TourWasNull");
				return;
			}

			var message = tour.IsFinished ? "ConfirmReopenRoute" : "ConfirmUndoRoute";
			var result = await ShowConfirmDialog(message, "Yes", "No");
			if (result)
			{
				result = await TourRestService.UndoTour(tour.Id, AuthenticationService.User.Id);
			}

			if (result)
			{
				tour.Status = Status.NotStarted;

				callbackOnSuccess?.Invoke();
			}
		}

		public virtual async Task Refresh(bool preventMultiRefresh = false)
		{
		}

		/// <summary>
		/// Enabled as soon as any started tour's control tower has EnableUserMessages, stopping at
		/// the first match. No cached tours, no started tours, or no match all give false.
		/// </summary>
		protected void CheckAndToggleUserMessageSections()
		{
			var tours = MvxIoCProvider.Instance.Resolve<IUpdateService>().Tours?.Where(x => x.Status == Status.Started)?.ToList();

			if (tours == null)
			{
				tours = new List<Tour>();
			}

			foreach (var tour in tours)
			{
				var controlTowerApp = AuthenticationService.ControlTowers.FirstOrDefault(x => x.Id == tour.ControlTowerId);
				if (controlTowerApp?.Settings.EnableUserMessages ?? false)
				{
					UserMessageSectionEnabled = true;
					return;
				}
			}

			UserMessageSectionEnabled = false;
		}

		/// <summary>
		/// Message and button keys are translated here. A navigation exception yields false, the
		/// same result as choosing No.
		/// </summary>
		protected async Task<bool> ShowConfirmDialog(string message, string okText = "Ok", string cancelText = "Cancel", bool hideIcon = false)
		{
			try
			{
				return await NavigationService.Navigate<YesNoDialogViewModel, YesNoDialogConfig, bool>(new YesNoDialogConfig
				{
					Message = message.Translate(),
					Yes = okText.Translate(),
					No = cancelText.Translate(),
					HideIcon = hideIcon
				});
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// An empty cancel text and a hidden icon turn the confirm dialog into an acknowledgement;
		/// its result is discarded.
		/// </summary>
		protected async Task ShowOkDialog(string message, string okText = "Ok")
		{
			await ShowConfirmDialog(message, okText, "", true);
		}

		/// <summary>
		/// A missing error configuration or key leaves errorInfo null and falls through to the
		/// plain alert. With a help URL, Ok runs the callback and the MoreInfo button opens the
		/// page instead. Both dialogs are shown on the main thread, and exceptions from the dialog
		/// service are swallowed.
		/// </summary>
		public void ShowError(string key, Action callback = null, params object[] translationArgs)
		{
			ErrorInformation errorInfo = null;
			AuthenticationService.ErrorConfiguration?.TryGetValue(key, out errorInfo);
			//if the service gave us a helpUrl, we show a custom dialog
			if (!string.IsNullOrEmpty(errorInfo?.HelpUrl))
			{
				InvokeOnMainThread(() =>
				{
					try
					{
						_dialogService.Confirm(new ConfirmConfig
						{
							OkText = "Ok".Translate(),
							CancelText = "MoreInfo".Translate(),
							AndroidStyleId = MvxIoCProvider.Instance.Resolve<IApplicationSettings>().CustomDialogTheme,
							Message = key.Translate(translationArgs),
							OnAction = (bool okSelected) =>
							{
								if (okSelected)
								{
									callback?.Invoke();
								}
								else
								{
									var service = MvxIoCProvider.Instance.Resolve<IOpenExternalPlugin>();
									service.ShowWebPage(errorInfo.HelpUrl);
								}
							}
						});
					}
					catch
					{
					}
				});

				return;
			}

			InvokeOnMainThread(() =>
				{
					try
					{
						_dialogService.Alert(new AlertConfig
						{
							OkText = "Ok".Translate(),
							AndroidStyleId = MvxIoCProvider.Instance.Resolve<IApplicationSettings>().CustomDialogTheme,
							Message = key.Translate(translationArgs),
							OnAction = callback
						});
					}
					catch
					{
					}
				});
		}

		/// <summary>
		/// Shows an indeterminate, unmasked progress dialog and returns null if the dialog service
		/// throws, so callers must handle null.
		/// </summary>
		protected IProgressDialog ShowLoadingDialog()
		{
			try
			{
				var config = new ProgressDialogConfig
				{
					Title = null,
					IsDeterministic = false,
					MaskType = MaskType.None
				};

				return _dialogService.Progress(config);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Values equal under the default comparer raise no notification; for example, assigning
		/// the current Title again does nothing.
		/// </summary>
		protected void SetProperty<TValue>(Expression<Func<TValue>> expression, ref TValue property, TValue value)
		{
			if (EqualityComparer<TValue>.Default.Equals(property, value))
			{
				return;
			}

			property = value;
			RaisePropertyChanged<TValue>(expression);
		}

		/// <summary>
		/// The navigation carries a bundle with a single Clear entry whose value is empty; any
		/// stack clearing depends on whatever reads that bundle.
		/// </summary>
		protected async Task ClearStackAndShowViewModel<TViewModel, TRequestParameter>(TRequestParameter parameter)
			where TViewModel : MvvmCross.ViewModels.IMvxViewModel<TRequestParameter>
		{
			var dic = new Dictionary<string, string> { { "Clear", "" } };
			var bundle = new MvxBundle(dic);

			await NavigationService.Navigate<TViewModel, TRequestParameter>(parameter, bundle);
		}

		protected async Task ClearStackAndShowViewModel<TViewModel>()
			where TViewModel : MvvmCross.ViewModels.IMvxViewModel
		{
			var dic = new Dictionary<string, string> { { "Clear", "" } };
			var bundle = new MvxBundle(dic);

			await NavigationService.Navigate<TViewModel>(bundle);
		}

		/// <summary>
		/// Raises change notification for every property so all bindings re-read.
		/// </summary>
		public void RaiseChanged()
		{
			RaiseAllPropertiesChanged();
		}

		private async Task GoBack()
		{
			bool result = await OnBackPressed();

			if (!result)
			{
				await NavigationService.Close(this);
			}
		}
	}
}
