using System;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Object returned by the Task 'Finalize' call, when the task import data
	/// could not be handled by the system to inform the user what could be wrong
	/// with the import data.
	/// </summary>
	public class ClusterValidationResult
	{
		/// <summary>
		/// True if the import was rejected by the service
		/// </summary>
		public bool IsBlocked { get; set; } = false;

		/// <summary>
		/// True if the import created at least one warning message
		/// </summary>
		public bool HasWarning { get; set; } = false;

		/// <summary>
		/// Warning / error message created by the service to describe the
		/// problem and to inform the user what was happening.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// An optional description of the solution to the problem.
		/// </summary>
		public string ProposedSolution { get; set; }
	}
}
