/*
 * Lists task ids together with a user, a vehicle and an AutoAccept flag.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class TasksToTourRequest
    {
        public List<Guid> TaskIds { get; set; }
        public bool AutoAccept { get; set; }
        public Guid UserId { get; set; }
        public Guid VehicleId { get; set; }
    }
}
