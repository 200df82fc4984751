/*
 * Tracks the signature step: to add, missing, or added; default is AddSignature.
 */
namespace Ixrono.Argus.App.Core.ViewModels
{
    public enum SignOnGlassState
    {
        AddSignature,
        SignatureMissing,
        SignatureAdded
    }
}
