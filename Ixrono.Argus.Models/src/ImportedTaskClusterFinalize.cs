using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Class for importing a new task delivery - this is an extension of the normal ImportedTaskCluster because it
	/// has the extra properties FutureTourId and ValidatieResult.
	/// </summary>
	public class ImportedTaskClusterFinalize : ImportedTaskCluster
	{
		/// <summary>
		/// FutureTourId: you can use this Id for all future orders in this cluster
		/// </summary>
		public string FutureTourId { get; set; }

		/// <summary>
		/// Indication if the import of this task is valid or not.
		/// </summary>
		public ClusterValidationResult ValidationResult { get; set; } = new ClusterValidationResult();
	}
}
