/*
 * Plain data for one selectable reply option with id, text and priority, and ToString joins id and
 * text with " | ".
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels.Rows
{
    public class UserMessageOptionViewModel
    {
        public Guid Id { get; set; }
        
        public string Message { get; set; }
        
        public UserMessagePriority Priority { get; set; }

        public override string ToString()
        {
            return $"{this.Id} | {this.Message}";
        }
    }
}
