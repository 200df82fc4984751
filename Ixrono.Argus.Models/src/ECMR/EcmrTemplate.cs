/*
 * Describes a template together with its list of field definitions and its control tower.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrTemplate
    {
        /// <summary>
        /// Each new instance gets a fresh Guid; deserialisation or an explicit assignment
        /// overwrites it.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string TemplateName { get; set; }
        public string Description { get; set; }
        public Guid ControlTowerId { get; set; }
        public string CMSName { get; set; }
        public bool Active { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? LastUpdated { get; set; }
        public List<EcmrTemplateField> Fields { get; set; }
    }
}
