/*
 * Postal address with coordinates and location identifiers, linked to a control tower by its id;
 * the Guid Id comes from BaseModel.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class Address : BaseModel
    {
        public string Name { get; set; }
        public string AddressLine { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }

        public Guid ControlTowerId { get; set; }

        public string LocationId { get; set; }
        public string DcLocationId { get; set; }

        
        public override string ToString()
        {
            // Joins four parts with single spaces and leaves out Name; null parts become empty,
            // which leaves extra spaces in the result.
            return AddressLine + " " + PostalCode + " " + City + " " + Country;
        }
    }
}
