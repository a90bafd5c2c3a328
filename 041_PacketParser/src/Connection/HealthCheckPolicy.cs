/*
 * Holds two settable health-check intervals, each defaulting to one minute.
 */
using System;

namespace PacketParser.Connection
{
	public class HealthCheckPolicy
	{
		public TimeSpan HealthyInterval { get; set; } = TimeSpan.FromMinutes(1);
		public TimeSpan UnhealthyInterval { get; set; } = TimeSpan.FromMinutes(1);
	}
}
