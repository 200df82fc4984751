using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// List with all tour updates
    /// </summary>
    public class UpdateStack : List<TourUpdate>
    {
    }
}
