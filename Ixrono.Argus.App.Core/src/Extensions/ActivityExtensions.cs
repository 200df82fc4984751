/*
 * Turns an Activity or ActivityReference into display text for time windows, planned times and
 * numbered names, and copies an Activity into a lighter ActivityReference. The time methods fall
 * back to "HH:mm" when no format is given. Fixed words come from Text keys passed through
 * Translate.
 */
using System;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class ActivityExtensions
    {
        /// <summary>
        /// Picks one of four outputs. Both ArrivalAfter and DepartureBefore give a range such as
        /// "08:00 - 10:00". Only an arrival gives the translated After word plus the time, and only
        /// a departure gives Before plus the time. Neither, or a null activity, gives the
        /// translated no-time-frame text.
        /// </summary>
        public static string GetTimeFrame(this Activity activity, string dateTimeFormat)
        {
            if (activity == null)
            {
                return Text.NoTimeFrame.Translate();
            }

            if (string.IsNullOrWhiteSpace(dateTimeFormat)) dateTimeFormat = "HH:mm";

            if (activity.ArrivalAfter.HasValue)
            {
                if (activity.DepartureBefore.HasValue)
                {
                    return activity.ArrivalAfter.Value.ToString(dateTimeFormat) + " - " + activity.DepartureBefore.Value.ToString(dateTimeFormat);
                }
            }
            if (activity.ArrivalAfter.HasValue)
            {
                return Text.After.Translate() + " " + activity.ArrivalAfter.Value.ToString(dateTimeFormat);
            }
            if (activity.DepartureBefore.HasValue)
            {
                return Text.Before.Translate() + " " + activity.DepartureBefore.Value.ToString(dateTimeFormat);
            }

            return Text.NoTimeFrame.Translate();
        }

        /// <summary>
        /// Only hour and minute are compared, so a start and end of 08:30 on different days still
        /// yield the single "08:30". Any other pair yields a range such as "08:30 - 09:15", and a
        /// null activity gives an empty string.
        /// </summary>
        public static string GetPlannedDateTime(this Activity activity, string dateTimeFormat)
        {
            if (activity == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrWhiteSpace(dateTimeFormat))
            {
                dateTimeFormat = "HH:mm";
            }

            if (activity.PlannedStartDateTime.Hour == activity.PlannedEndDateTime.Hour)
            {
                if (activity.PlannedStartDateTime.Minute == activity.PlannedEndDateTime.Minute)
                {
                    return activity.PlannedStartDateTime.ToString(dateTimeFormat);
                }
            }

            return activity.PlannedStartDateTime.ToString(dateTimeFormat) + " - " + activity.PlannedEndDateTime.ToString(dateTimeFormat);
        }

        public static string GetActivityName(this Activity activity)
        {
            if (activity == null)
            {
                return null;
            }

            // With no label, the number is the zero-based Sequence plus one, so Sequence 0 with
            // Name "Unload" gives "1. Unload". Trim drops the trailing space when Name is empty.
            var label = string.IsNullOrEmpty(activity.ActivityLabel) ? $"{(activity.Sequence + 1)}." : $"{activity.ActivityLabel}.";
            // A leading "* " marks a mutated activity.
            return (activity.IsMutated ? "* " : "") + $"{label} {activity.Name}".Trim();
        }

        public static string GetActivityName(this ActivityReference activityReference)
        {
            if (activityReference == null)
            {
                return null;
            }

            var label = string.IsNullOrEmpty(activityReference.ActivityLabel) ? $"{(activityReference.Sequence + 1)}." : $"{activityReference.ActivityLabel}.";
            // Uses the same numbering as the Activity overload, but a reference carries no
            // mutation marker.
            return $"{label} {activityReference.Name}".Trim();
        }

        /// <summary>
        /// Copies only the identifying and naming fields, so GetActivityName on the reference
        /// matches the activity's name without the mutation mark.
        /// </summary>
        public static ActivityReference FromActivity(this Activity activity)
        {
            if (activity == null)
            {
                return null;
            }

            return new ActivityReference()
            {
                Id = activity.Id,
                ActivityId = activity.ActivityId,
                ActivityLabel = activity.ActivityLabel,
                Sequence = activity.Sequence,
                Name = activity.Name
            };
        }
    }
}
