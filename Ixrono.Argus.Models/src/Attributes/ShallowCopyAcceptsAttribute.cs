/*
 * Attribute carrying a list of property names, supplied as params arguments where it is applied.
 */
using System;

namespace Ixrono.Argus.Models.Attributes
{
    public class ShallowCopyAcceptsAttribute : Attribute
    {
        public string[] PropertyNames { get; }

        public ShallowCopyAcceptsAttribute(params string[] propertyNames)
        {
            PropertyNames = propertyNames;
        }
    }
}
