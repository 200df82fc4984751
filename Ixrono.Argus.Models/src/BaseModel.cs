/*
 * Abstract base that gives derived models one Guid Id property.
 */
using System;

namespace Ixrono.Argus.Models
{
    public abstract class BaseModel
    {
        public Guid Id { get; set; }
    }
}
