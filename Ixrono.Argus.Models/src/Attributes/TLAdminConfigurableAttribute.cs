/*
 * Marker attribute with no data; its presence is the only signal.
 */
using System;

namespace Ixrono.Argus.Models.Attributes
{
    public class TLAdminConfigurableAttribute : Attribute
    {
        public TLAdminConfigurableAttribute() { }
    }
}
