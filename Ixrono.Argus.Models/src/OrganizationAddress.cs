using System;
using Ixrono.Services.Models;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Object representing an address extended with a description, control flags
    /// and a unique Id (Guid)
    /// </summary>
    public class OrganizationAddress : Address
    {
		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public bool IsMain { get; set; }
		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public bool IsDefaultStart { get; set; }
		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public bool IsDefaultEnd { get; set; }
		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public string Description { get; set; }
    }
}
