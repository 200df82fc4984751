namespace Ixrono.Argus.Models
{
    /// <summary>
    /// A location of a planning import; only named as a type by the request that carries it.
    /// </summary>
    public class PlanningLocation
    {
    }
}
