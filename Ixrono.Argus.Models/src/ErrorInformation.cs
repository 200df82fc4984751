/*
 * Carries a help link string for an error.
 */
namespace Ixrono.Argus.Models
{
    public class ErrorInformation
    {
        public string HelpUrl { get; set; }
    }
}
