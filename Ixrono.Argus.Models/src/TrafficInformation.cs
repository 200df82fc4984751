/*
 * Describes one traffic event on a route: its offset from the start and its length in meters, a
 * message, a type, a URL and its coordinates.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
	public class TrafficInformation
	{
		public DateTime Timestamp { get; set; }
		public int DistanceFromStartInMeters { get; set; }
		public int LengthInMeters { get; set; }
		public string Message { get; set; }
		public TrafficInfoType Type { get; set; }
		public string Url { get; set; }
		public List<Coordinate> Coordinates { get; set; }
	}
}
