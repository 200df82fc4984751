using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Object that decribes all properties of a truck 
	/// </summary>
	public class Vehicle : BaseModel
	{
		/// <summary>
		/// Code
		/// </summary>
		public string Code { get; set; }
		/// <summary>
		/// License Plate (with '-','.',... characters)
		/// </summary>
		public string LicensePlate { get; set; }
		/// <summary>
		/// Optional property. Phonenumber of the vehicle
		/// </summary>
		public string PhoneNumber { get; set; }
		/// <summary>
		/// Tractor type
		/// </summary>
		public TractorType TractorType { get; set; }
		/// <summary>
		/// Trailer Type
		/// </summary>
		public TrailerType TrailerType { get; set; }

		/// <summary>
		/// TractorType in English
		/// </summary>
		public string TractorTypeReadOnly
		{
			// Enum.GetName returns null, without throwing, for a value that has no defined name.
			// In that case the property yields null, not "".
			get
			{
				try
				{
					return Enum.GetName(typeof(TractorType), this.TractorType);
				}
				catch
				{
				}
				// Empty string is returned only when GetName throws.
				return "";
			}
		}

		/// <summary>
		/// TrailerType in English
		/// </summary>
		public string TrailerTypeReadOnly
		{
			// Same rule as TractorTypeReadOnly: an undefined value yields null, and "" is returned
			// only on an exception.
			get
			{
				try
				{
					return Enum.GetName(typeof(TrailerType), this.TrailerType);
				}
				catch
				{
				}
				return "";
			}
		}


		/// <summary>
		/// Type of fuel
		/// </summary>
		public FuelType FuelType { get; set; }

		/// <summary>
		/// Does this Vehicle have Tailgate Load/Unload methods
		/// </summary>
		public bool Tailgate { get; set; }
		/// <summary>
		/// Size of the storage in meters
		/// </summary>
		public decimal StorageMeters { get; set; }
		/// <summary>
		/// Brand of the vehicle
		/// </summary>
		public string VehicleBrand { get; set; }
		/// <summary>
		/// Euro norm of the engine
		/// </summary>
		public EuroNorm EuroNorm { get; set; }
		/// <summary>
		/// Logical delete flag
		/// </summary>
		public bool IsDeleted { get; set; }
		/// <summary>
		/// Foreign key
		/// </summary>
		public Guid? StartAddress { get; set; }
		/// <summary>
		/// Foreign key
		/// </summary>
		public Guid? EndAddress { get; set; }

		/// <summary>
		/// "Super" ToString.
		/// </summary>
		public override string ToString() => this.Code;
	}
}
