namespace Ixrono.Argus.Models
{
	public class PlanningActor
	{
		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public string Code { get; set; }
		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public string Name { get; set; }
	}
}
