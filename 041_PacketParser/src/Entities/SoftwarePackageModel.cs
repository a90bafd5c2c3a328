/*
 * Describes a software package by version, date and options, rendering the date through
 * Calendar.MiladiToCalture.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
	public class SoftwarePackageModel
	{
		public string Version { get; set; }
		public DateTime DateM { get; set; }
		public string DateSh { get => Calendar.MiladiToCalture(DateM); }
		public List<string> Options { get; set; }
	}
}
