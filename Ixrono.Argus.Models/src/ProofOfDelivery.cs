using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Class containing all the questions that the interface must ask when completing an activity to get more
	/// details from this delivery.
	/// </summary>
	public class ProofOfDelivery
	{
		/// <summary>
		/// Id of the control tower
		/// </summary>
		public Guid ControlTowerId { get; set; }
		/// <summary>
		/// Internal key of the question
		/// </summary>
		public string Key { get; set; }
		/// <summary>
		/// A - 'friendly' - non technical - description of the question, in English.
		/// </summary>
		public string UserFriendlyName { get; set; }
		/// <summary>
		/// Is a comment mandatory
		/// </summary>
		public bool MandatoryComment { get; set; }
		/// <summary>
		/// Disable comment input field. This will override the MandatoryComment flag and hide the comment input field.
		/// </summary>
		public bool DisableComment { get; set; }
		/// <summary>
		/// The sequence for this question in the flow
		/// </summary>
		public int Sequence { get; set; }
		/// <summary>
		/// Link to the translation table
		/// </summary>
		public string TranslationKey { get; set; }
		/// <summary>
		/// When this question is asked in the flow, the answer will be linked to this DeliveryStatus.
		/// </summary>
		public DeliveryStatus DeliveryStatus { get; set; }

		/// <summary>
		/// Is a Photo available for adding to this status
		/// </summary>
		public bool PhotoAvailable { get; set; }

		/// <summary>
		/// Is a Photo mandatory for this status
		/// </summary>
		public bool PhotoMandatory { get; set; }

		/// <summary>
		/// Is the address number mandatory
		/// </summary>
		public bool MandatoryAddressNumberAndAddition { get; set; }

		/// <summary>
		/// Enable address number and addition
		/// </summary>
		public bool EnableAddressNumberAndAddition { get; set; }

		/// <summary>
		/// The signature flags are separate booleans with no link enforced between them here. A
		/// question can therefore be marked mandatory without being marked available.
		/// </summary>
		public bool SignOnGlassAvailable { get; set; }
		public bool SignOnGlassMandatory { get; set; }

		/// <summary>
		/// User friendly text by default
		/// </summary>
		public override string ToString()
		{
			// Returns UserFriendlyName as it is, so a question without a name prints as null.
			return UserFriendlyName;
		}
	}
}
