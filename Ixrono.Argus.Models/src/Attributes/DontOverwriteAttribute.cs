using System;
using System.Linq;

namespace Ixrono.Argus.Models.Attributes
{
    /// <summary>
    /// Can be used to indicate that a Property from in the source
    /// should not overwrite the property in the target object.
    /// 
    /// For example in the AutoMapper.ReverseMap() use.
    /// </summary>
    public class DontOverwriteAttribute : Attribute
    {
        public DontOverwriteAttribute() { }
    }
}
