/*
 * Names the kinds of address element, from a whole place down to a house number.
 */
namespace Ixrono.Services.Models
{
    public enum AddressType
    {
        Place,
        AdministrativeArea,
        Locality,
        AddressBlock,
        Street,
        HouseNumber
    }
}
