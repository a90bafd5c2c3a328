/*
 * Stores one GPS fix with position, motion, time and distance fields, plus delivery bookkeeping.
 * Description is built on demand from those fields and is never persisted. It combines a time
 * label, an optional stop duration and optional distances into one text.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	public class Gps : IGPS, IDeliverableEntity, IHasJustGuid
	{
		public decimal Accuracy { get; set; }

		public EnGpsActivity Activity { get; set; }

		public decimal Altitude { get; set; }

		public decimal Bearing { get; set; }

        public string ColorHex { get; set; }

		public DateTime DateM { get; set; }

		[Ignore]
		public string Description
		{
			get {
				using (var jaeger = new JaegerMonitor()) {
				try {
						// The time label uses minutes since midnight. For example, a GPSTime of
						// 14:35 passes 14*60+35 = 875 to Minutes2TimeFormat.
						var s =
							new System.Text.StringBuilder("زمان:" +
								PacketParser.Calendar.Minutes2TimeFormat((this.GPSTime.Hour * 60) + this.GPSTime.Minute));
						// The stop segment is appended only for stays longer than 120 seconds.
						// Exactly 120 seconds is left out.
						if (this.PointDurationSeconds > 120)
							s.Append(" ** مدت توقف:" + this.PointDurationTime);

						// Decimal Math.Round uses banker's rounding here. A distance of 0.5 rounds
						// to 0 and is omitted, while 1.5 rounds to 2 and is shown, formatted N0
						// without decimals.
						if (Math.Round(FromLastPointDistance, 0) > 0)
							s.Append(" ** فاصله از نقطه قبلی:" + this.FromLastPointDistance.ToString("N0") + "متر");

						if (Math.Round(FromStartPointDistance, 0) > 0)
							s.Append(" ** فاصله از ایتدای مسیر:" + this.FromStartPointDistance.ToString("N0") + "متر");

						return s.ToString();
					}
					catch (Exception e)
					{
						// On any failure the error is logged and the property yields null, so
						// readers of Description must handle null.
						WebErrorLog.ErrorLogInstance.StartLog(e);
						return null;
					}
				}
			}
			// Assigned values are discarded. The text is always recomputed from the other fields.
			set { }
		}

		public decimal Distance { get; set; }

		public decimal FromLastPointDistance { get; set; }

		public decimal FromStartPointDistance { get; set; }

		public DateTime GPSTime { get; set; }

		public string Icon { get; set; }

		public decimal Latitude { get; set; }

		public decimal Longitude { get; set; }

		public decimal PointDurationSeconds { get; set; }

		[Ignore]
		public string PointDurationTime => Calendar.Minutes2TimeFormat((int)(this.PointDurationSeconds / 60));

        public int PreviewsID { get; set; }

		public decimal Speed { get; set; }

		public bool Status { get; set; } = true;

		public decimal Time { get; set; }

		public int UId { get; set; }

		public Guid UserAccGuid { get; set; }

		[PrimaryKey]
		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }

        public int ReferencedId { get; set; }

        #region IHasDelivery
        /// <summary>
        /// Indexed so fixes can be selected by delivery state.
        /// </summary>
        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }


        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        #endregion
    }
}
