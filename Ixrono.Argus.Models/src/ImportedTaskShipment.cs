namespace Ixrono.Argus.Models
{
	/// <summary>
	/// The shipment details you can add to a (Task) Import
	/// </summary>
	public class ImportedTaskShipment
	{
		/// <summary>
		/// Plain transfer data with no checks; Quantity defaults to zero when not supplied.
		/// </summary>
		public string Reference { get; set; }
		public string TypeOfCargo { get; set; }
		public int Quantity { get; set; }
		public string ScanValue { get; set; }
		public bool ScanMandatory { get; set; }
	}
}
