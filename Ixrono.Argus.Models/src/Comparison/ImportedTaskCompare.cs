/*
 * Identifies an imported task by tour, activity and shipment reference strings.
 */
namespace Ixrono.Argus.Models.Comparison
{
    public class ImportedTaskCompare
    {
        public string TourId { get; set; }
        public string ActivityId { get; set; }
        public string ShipmentReference { get; set; }
        
        /// <summary>
        /// Renders all three keys in one line; null values print as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"TourId: {TourId}, ActivityId: {ActivityId}, ShipmentReference: {ShipmentReference}";
        }
    }
}
