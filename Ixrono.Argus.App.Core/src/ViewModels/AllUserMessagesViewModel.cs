using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels.Rows;
using Ixrono.Argus.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class AllUserMessagesViewModel : ViewModelBase
	{
		private readonly IUserMessagePullService _userMessagePullService;
		private readonly IUserMessageRestService _userMessageRestService;

		public AllUserMessagesViewModel(
			IUserMessagePullService userMessagePullService,
			IUserMessageRestService userMessageRestService
			)
		{
			_userMessagePullService = userMessagePullService;
			_userMessageRestService = userMessageRestService;
			SelectUserMessageThreadCommand = new MvxAsyncCommand<AllUserMessageRowViewModel>(SelectUserMessage);
		}

		public ObservableCollection<AllUserMessageRowViewModel> AllMessages { get; set; }

		public IMvxCommand SelectUserMessageThreadCommand { get; set; }

		public Action RefreshTable { get; set; }

		public override async Task Initialize()
		{
			await base.Initialize();
			var allMessages = await _userMessageRestService.GetMessageThreadsForUser();
			var allUserMessageRowViewModel = allMessages.ConvertToAllUserMessageRowViewModel();
			AllMessages = new ObservableCollection<AllUserMessageRowViewModel>(allUserMessageRowViewModel);
			await RaisePropertyChanged(() => AllMessages);

			// Tells the pull service which tours and stops this screen shows so it tracks their
			// unread counts.
			_userMessagePullService.SetFocus(allMessages.Select(x => new UserMessageShortInfo()
			{
				ActivityId = x.ActivityId,
				TourId = x.TourId,
			}).ToList());
			// Subscribed after AllMessages is set so the handler never sees a null collection;
			// removed again in ViewDestroy.
			_userMessagePullService.UpdateUnReadUserMessages += LoadUnreadMessages;
		}

		public async Task SelectUserMessage(AllUserMessageRowViewModel row)
		{
			var parameter = new UserMessageParameter()
			{
				ActivityId = row.ActivityId,
				TourId = row.TourUID,
				ImportantMessage = row.ImportantMessage,
				ControlTowerId = row.ControlTowerId
			};
			parameter.HeaderMessage = row.ActivityId != null ? "StopMessages".Translate() : "RouteMessage".Translate();

			await NavigationService.Navigate<UserMessageViewModel, UserMessageParameter, object>(parameter);
			// Clears the badge after returning from the thread, assuming the user read it there.
			row.UnreadMessages = 0;
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// Only unsubscribes when the view finishes for good, so a view recreated for the same
			// model keeps getting updates.
			if (viewFinishing)
			{
				_userMessagePullService.UpdateUnReadUserMessages -= LoadUnreadMessages;
			}
		}

		private void LoadUnreadMessages(Guid tourId, Guid? activityId)
		{
			// Tour-level update: without an activity id, the route row for that tour gets the
			// unread count of the whole tour.
			if (_userMessagePullService.UnReadUserMessages.Any(x => x.Tour.Id == tourId) == true
				&& !activityId.HasValue)
			{
				var item = AllMessages.FirstOrDefault(x => x.TourUID == tourId && x.ActivityId == null);
				
				// Threads not in the list loaded at Initialize are ignored.
				if(item == null){
					return;
				}
				item.UnreadMessages =  _userMessagePullService.UnReadUserMessages.Count(x => x.Tour.Id == tourId);
			}

			if (!activityId.HasValue)
			{
				return;
			}

			// Stop-level update: matches on both tour and activity, and the count assigned is that
			// stop's own.
			if (_userMessagePullService.UnReadUserMessages.Any(x =>
					x.Tour.Id == tourId && x.Activity?.Id == activityId.Value) == true)
			{
				var item = AllMessages.FirstOrDefault(x => x.TourUID == tourId
													&& x.ActivityId == activityId);
				if( item == null){
					return;
				}

				item.UnreadMessages = _userMessagePullService.UnReadUserMessages.Count(x => x.Tour.Id == tourId && x.Activity?.Id == activityId.Value);
			}
		}
	}
}
