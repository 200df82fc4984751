/*
 * Base for imported tasks that adds tour id, activity id and shipment reference strings to
 * BaseModel's Id.
 */
namespace Ixrono.Argus.Models
{
    public class ImportedTaskApp : BaseModel
    {
        public string TourId { get; set; }
        public string ActivityId { get; set; }
        public string ShipmentReference { get; set; }
    }
}
