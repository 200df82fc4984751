/*
 * Callback that takes a tour id and an optional activity id.
 */
using System;

namespace Ixrono.Argus.App.Core.Services
{
    public delegate void CountMessages(Guid tourId, Guid? activityId);
}
