/*
 * Collects one cargo entry for an activity and posts it through the cargo REST service. The view
 * closes with true after a successful add, or with false on cancel. Prepare(Guid) keeps the
 * activity id from navigation. The parameterless Prepare builds the commands and the two pick
 * lists, and selects their first entries. Adding checks the quantity text before calling the
 * service.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class AddCargoViewModel : ViewModelBase<Guid, bool>
	{
		private readonly ICargoRestService _cargoRestService;
		/// <summary>
		/// Activity id from navigation, copied into every cargo posted.
		/// </summary>
		private Guid _activityId;
		private TextValue _typeOfCargo;
		private TextValue _loadUnloadType;
		/// <summary>
		/// Raw quantity text from the view; it is parsed only when adding.
		/// </summary>
		private string _quantityString;
		private ObservableCollection<TextValue> _loadUnloadTypes;
		private ObservableCollection<TextValue> _cargoTypes;

		public AddCargoViewModel(ICargoRestService cargoRestService)
		{
			_cargoRestService = cargoRestService;
		}

		public string QuantityString
		{
			get => _quantityString;
			set => SetProperty(() => QuantityString, ref _quantityString, value);
		}

		public TextValue TypeOfCargo
		{
			get => _typeOfCargo;
			set => SetProperty(() => TypeOfCargo, ref _typeOfCargo, value);
		}

		public TextValue LoadUnloadType
		{
			get => _loadUnloadType;
			set => SetProperty(() => LoadUnloadType, ref _loadUnloadType, value);
		}

		public IMvxCommand AddCommand { get; set; }

		public IMvxCommand CancelCommand { get; set; }

		public ObservableCollection<TextValue> LoadUnloadTypes
		{
			get => _loadUnloadTypes;
			set => SetProperty(() => LoadUnloadTypes, ref _loadUnloadTypes, value);
		}

		public ObservableCollection<TextValue> CargoTypes
		{
			get => _cargoTypes;
			set => SetProperty(() => CargoTypes, ref _cargoTypes, value);
		}

		public override void Prepare(Guid parameter)
		{
			_activityId = parameter;
		}

		public override void Prepare()
		{
			base.Prepare();

			CancelCommand = new MvxAsyncCommand(Cancel);
			AddCommand = new MvxAsyncCommand(AddCargo);

			// Captions are translated for display, while Value keeps the fixed codes that are sent
			// to the service.
			LoadUnloadTypes = new ObservableCollection<TextValue>()
			{
				new TextValue("Load".Translate(),"LADEN"),
				new TextValue("Unload".Translate(),"LOSSEN")
			};
			CargoTypes = new ObservableCollection<TextValue>();
			foreach (var c in Ixrono.Argus.Models.CargoTypes.All)
			{
				CargoTypes.Add(new TextValue(c, c));
			}
			// Preselects the first entries; CargoTypes[0] throws if CargoTypes.All is empty.
			LoadUnloadType = LoadUnloadTypes[0];
			TypeOfCargo = CargoTypes[0];
		}

		private async Task Cancel()
		{
			await NavigationService.Close(this, false);
		}

		private async Task AddCargo()
		{
			// Null or empty text and unparsable text get separate error keys, for example "" gives
			// MandatoryQuantity, "abc" gives WrongQuantity and "12" gives 12.
			if (string.IsNullOrEmpty(QuantityString))
			{
				ShowError("MandatoryQuantity");
				return;
			}

			if (!int.TryParse(QuantityString, out var quantity))
			{
				ShowError("WrongQuantity");
				return;
			}

			// The view closes with true only after this call completes; if it throws, the close is
			// skipped.
			await _cargoRestService.AddCargo(new Cargo()
			{
				ActivityId = _activityId,
				LoadUnloadType = LoadUnloadType.Value,
				Type = TypeOfCargo.Value,
				Quantity = quantity
			});

			await NavigationService.Close(this, true);
		}

		/// <summary>
		/// Pairs a display caption with a stored value; ToString returns the caption, so controls
		/// that show the object display the caption.
		/// </summary>
		public class TextValue
		{
			public TextValue(string caption, string value)
			{
				Caption = caption;
				Value = value;
			}

			public string Caption { get; set; }

			public string Value { get; set; }

			public override string ToString()
			{
				return Caption;
			}
		}
	}
}
