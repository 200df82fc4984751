/*
 * Contract for any model that exposes a TimeStamp that can be read and set.
 */
using System;

namespace Ixrono.Argus.Models.Interfaces
{
  public interface ITimeStamp
  {
    DateTime TimeStamp { get; set; }
  }
}
