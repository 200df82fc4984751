/*
 * Holds the standard MD5 starting state words, typed uint so high-bit values fit.
 */
namespace Ixrono.Argus.App.Core.Utils
{
    public enum MD5InitializerConstant : uint
    {
        A = 0x67452301,
        B = 0xefcdab89,
        C = 0x98badcfe,
        D = 0x10325476,
    }
}
