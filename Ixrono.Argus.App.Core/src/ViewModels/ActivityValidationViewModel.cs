using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class ActivityValidationRequest
	{
		public List<string> ValidationErrors { get; set; }
	}

	public class ValidationRowViewModel : ViewModelBase
	{
		public string Error { get; set; }
		public bool IsLastItem { get; set; }
	}

	public class ActivityValidationViewModel : ViewModelBase<ActivityValidationRequest, object>
	{
		/// <summary>
		/// Set either by Prepare(parameter) or by ReloadFromBundle; Initialize reads it and fails
		/// on null.
		/// </summary>
		private ActivityValidationRequest _initialParameter;
		private List<ValidationRowViewModel> _validationErrors;

		public List<ValidationRowViewModel> ValidationErrors
		{
			get => _validationErrors;
			set => SetProperty(() => ValidationErrors, ref _validationErrors, value);
		}

		public IMvxCommand OkCommand { get; private set; }

		protected override void SaveStateToBundle(IMvxBundle bundle)
		{
			base.SaveStateToBundle(bundle);

			// Keeps the request across process death so Initialize can rebuild the rows from
			// ReloadFromBundle instead of Prepare.
			bundle.SaveState<ActivityValidationViewModel>(_initialParameter);
		}

		protected override void ReloadFromBundle(IMvxBundle state)
		{
			base.ReloadFromBundle(state);

			_initialParameter = state.ReloadState<ActivityValidationViewModel, ActivityValidationRequest>();

		}

		public override async Task Initialize()
		{
			await base.Initialize();

			// Flags only the final row so the view can style it differently; with one error that
			// row is both first and last, and an empty list gives no rows.
			ValidationErrors = _initialParameter.ValidationErrors.Select((t, i) => new ValidationRowViewModel() { Error = t, IsLastItem = i == _initialParameter.ValidationErrors.Count -1 } ).ToList();
		}

		public override void Prepare(ActivityValidationRequest parameter)
		{
			_initialParameter = parameter;
		}

		public override void Prepare()
		{
			base.Prepare();
			OkCommand = new MvxAsyncCommand(Confirm);
		}

		/// <summary>
		/// Closes with a null result; the caller gets nothing back beyond the dismissal.
		/// </summary>
		public async Task Confirm()
		{
			await NavigationService.Close(this, null);
		}
	}
}
