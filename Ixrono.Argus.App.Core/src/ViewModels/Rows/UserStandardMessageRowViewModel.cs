/*
 * Plain data for a predefined message that the user answers by picking one of its Options, with
 * SelectedOption holding the choice.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels.Rows
{
    public class UserStandardMessageRowViewModel 
    {
        public Guid Id { get; set; }
        
        public UserMessageOptionViewModel SelectedOption { get; set; }
        
        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        public List<UserMessageOptionViewModel> Options { get; set; } = new List<UserMessageOptionViewModel>();

        public string Message { get; set; }
        
        public UserMessagePriority Priority { get; set; }

        public override string ToString()
        {
            // With no selection, the option part reads "Option:  ()".
            return $"{this.Id} | {this.Message} | Option: {this.SelectedOption?.Message} ({this.SelectedOption?.Id})";
        }
    }
}
