using System;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Both amounts are doubles and are not checked against each other, so the amount including VAT
	/// may come out lower than the amount excluding it.
	/// </summary>
	public class Invoice
	{
		/// <summary>
		/// Invoicedatum
		/// </summary>
		public DateTime? InvoiceDate { get; set; }

		/// <summary>
		/// Factuurnummer
		/// </summary>
		public string InvoiceId { get; set; }

		/// <summary>
		/// Name of the Invoice file that is added to the (API call)
		/// </summary>
		public string InvoiceFileName { get; set; }

		/// <summary>
		/// Amount including VAT
		/// </summary>
		public double TotalAmountInclVAT { get; set; }

		/// <summary>
		/// Amount excluding VAT
		/// </summary>
		public double TotalAmountExclVAT { get; set; }

		/// <summary>
		/// The file with the contents to add to the API Call
		/// </summary>
		public byte[] FileContents { get; set; }
	}
}
