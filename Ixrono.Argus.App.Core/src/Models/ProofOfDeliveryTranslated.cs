/*
 * Extends ProofOfDelivery with a translated display name, and can be built by copying an existing
 * ProofOfDelivery.
 */
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Models
{
    public class ProofOfDeliveryTranslated : ProofOfDelivery
    {
        public ProofOfDeliveryTranslated()
        {
        }

        /// <summary>
        /// Copies the listed properties one by one, so any ProofOfDelivery property not listed
        /// keeps its default. A null pod throws.
        /// </summary>
        public ProofOfDeliveryTranslated(ProofOfDelivery pod)
        {
            ControlTowerId = pod.ControlTowerId;
            DisableComment = pod.DisableComment;
            Key = pod.Key;
            MandatoryComment = pod.MandatoryComment;
            Sequence = pod.Sequence;
            TranslationKey = pod.TranslationKey;
            UserFriendlyName = pod.UserFriendlyName;
            PhotoAvailable = pod.PhotoAvailable;
            PhotoMandatory = pod.PhotoMandatory;
            SignOnGlassAvailable = pod.SignOnGlassAvailable;
            SignOnGlassMandatory = pod.SignOnGlassMandatory;
            DeliveryStatus = pod.DeliveryStatus;
            MandatoryAddressNumberAndAddition = pod.MandatoryAddressNumberAndAddition;
            EnableAddressNumberAndAddition = pod.EnableAddressNumberAndAddition;
        }

        /// <summary>
        /// TranslationKey takes priority; UserFriendlyName is translated only when the key is
        /// blank.
        /// </summary>
        public string TranslatedName => string.IsNullOrWhiteSpace(TranslationKey) ? UserFriendlyName.Translate() : TranslationKey.Translate();

        /// <summary>
        /// Anything that formats the object as text, such as string interpolation, shows the
        /// translated name.
        /// </summary>
        public override string ToString()
        {
            return TranslatedName;
        }
    }
}
