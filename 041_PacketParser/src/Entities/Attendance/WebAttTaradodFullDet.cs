/*
 * Holds one row of a detailed attendance view for a person and a day. It carries the day's paired
 * entries in CoupleTaradods, work and overtime totals as ints, display strings, a color for each
 * shown value, and the per-category breakdown in TaradodDet. Only a few members compute anything:
 * KkTime and EkTime fall back to "00:00", KarkardForDisplay formats Karkard, and the month, year
 * and status text are derived on each read.
 */
namespace PacketParser.Entities.Attendance
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using PacketParser.Attendance.InterFaces;

	public class WebAttTaradodFullDet : ITaradodFullDet
	{
		public List<WebAttCoupleTaradod> CoupleTaradods { get; set; }

		public bool ReloadNextRow { get; set; }


		#region کیسه های اطلاعاتی وارد شده به صورت دستی

		/// <summary>
		/// Manually entered values are stored as strings, and each one has a matching Color
		/// property below it for display.
		/// </summary>
		public string ManulaEzafeKarTime { get; set; }

		public string ManulaKasreKarTime { get; set; }

		public string ManulaMissionTime { get; set; }

		public string ManulaVacationTime { get; set; }

		public string ManulaFridayTime { get; set; }

		public string ManulaShiftTime1 { get; set; }

		public string ManulaShiftTime2 { get; set; }

		public string ManulaShiftTime3 { get; set; }

		public string ManulaAbsentTime { get; set; }

		public string ManulaNightTime { get; set; }

		public Color ColorManulaEzafeKar { get; set; }

		public Color ColorManulaKasreKarTime { get; set; }

		public Color ColorManulaMissionTime { get; set; }

		public Color ColorManulaVacationTime { get; set; }

		public Color ColorManulaFridayTime { get; set; }

		public Color ColorManulaShiftTime1 { get; set; }

		public Color ColorManulaShiftTime2 { get; set; }

		public Color ColorManulaShiftTime3 { get; set; }

		public Color ColorManulaAbsentTime { get; set; }

		public Color ColorManulaNightTime { get; set; }

		#endregion

		private string _ekTime = "";

		private string _kkTime = "";


		/// <summary>
		/// Returns "00:00" when the stored value is null or empty, so readers never see a blank.
		/// The setter stores whatever it is given, null included; EkTime below works the same way.
		/// </summary>
		public string KkTime
		{
			get
			{
				if (!string.IsNullOrEmpty(_kkTime)) return _kkTime;

				return "00:00";
			}
			set => _kkTime = value;
		}

		public string EkTime
		{
			get
			{
				if (!string.IsNullOrEmpty(_ekTime)) return _ekTime;

				return "00:00";
			}
			set => _ekTime = value;
		}
		public string HozorTime { get; set; }

		public string MorSaatiTime { get; set; }

		public string MissionTime { get; set; }

		public long CodeTafsil { get; set; }

		public string FullName { get; set; }

		public string Family { get; set; }

		public string FirstName { get; set; }

		public DateTime DateM { get; set; }

		public string ShiftTime { get; set; }
		public string GheybatTime { get; set; }

		public string Dayofweek { get; set; }

		public bool CanEditV { get; set; }

		public bool CanEditK { get; set; }
		public Color ColorEk { get; set; }
		public string DateSh { get; set; }

		public int DetailStatusTypeTaradod { get; set; }
		public string TatilRasmiToolTip { get; set; }
		public string MorakhasiToolTip { get; set; }

		public int GheybatMin { get; set; }

		public short DayofShMonth { get; set; }

		/// <summary>
		/// Recomputed from DateSh through Calendar on every read and never stored, so both follow
		/// any later change to DateSh.
		/// </summary>
		public int MonthOfDateSh => Calendar.GetMonthOfDate(DateSh);

		public int YearOfDateSh => Calendar.GetYearOfDateSh(DateSh);
		public Color ColorKk { get; set; }
		public int KasrKar { get; set; }

		public int KasreKarBeginShift { get; set; }

		public int JarimeRoz { get; set; }

		public int KasreKarEndShift { get; set; }

		public int KasreKarMidShift { get; set; }

		public int EzafeKar { get; set; }

		public int EzafeKarBeginShift { get; set; }

		public int EzafeKarEndShift { get; set; }

		public int EzafeKarMidShift { get; set; }

		public int Karkard { get; set; }

		/// <summary>
		/// Appends a seconds part to the IntToTime result. Any Karkard of zero or below, negative
		/// values included, shows as "00:00:00".
		/// </summary>
		public string KarkardForDisplay
		{
			get
			{
				if (Karkard > 0)
					return Time.IntToTime(Karkard) + ":00";
				else
					return "00:00:00";
			}
		}
		   

		public int OnFriDayWorkKarkard { get; set; }

		public int OnTatilWorkKarkard { get; set; }

		public int ShiftWorkKarkard1 { get; set; }

		public int ShiftWorkKarkard2 { get; set; }

		public int ShiftWorkKarkard3 { get; set; }

		public int NightWorkKarkard { get; set; }

		public int LunchTime { get; set; }

		public int SumShiftMinuts { get; set; }

		public int SumMoazafiMinutes { get; set; }

		public PacketParser.Attendance.StatuseTaradodEnumType StatuseTaradod { get; set; }

		/// <summary>
		/// Display text for StatuseTaradod, recomputed on every read, so it always matches the
		/// current status.
		/// </summary>
		public string StatuseTaradodForDisplay => Utilities.GetDisplay(StatuseTaradod);

		public Color StatuseTaradodColor { get; set; }

		public Color StatuseTaradodForeColor { get; set; }

		public Color StatuseTaradodForeColorHeader { get; set; }

		/// <summary>
		/// The per-category breakdown for the same day, kept as a separate nested record rather
		/// than copied into this row.
		/// </summary>
		public WebAttTaradodDet TaradodDet { get; set; }
	}
}
