/*
 * Holds one fiscal year's start and end dates, year number, identifier and related document Guids.
 * Start, end, year and MaliyearGuid fill themselves on first read when unset and keep that value
 * afterwards. Start and end come from fixed dates, the year from the current Shamsi year of the
 * clock, and MaliyearGuid from a fresh Guid.
 */
using System;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// تنظیمات سال مالی نرم افزار ابتدایی مفید
    /// </summary>
    public class MaliYearSettings
    {
        private DateTime? _minDate;
        public DateTime MaliyearStart
        {
            get
            {
                // DateTime.Parse follows the current culture's rules, and the result has Kind
                // Unspecified.
                _minDate ??= DateTime.Parse("2024/03/20");
                return _minDate.Value;
            }
            set => _minDate = value;
        }

        private DateTime? _maxDate;
        public DateTime MaliyearEnd
        {
            get
            {
                _maxDate ??= DateTime.Parse("2026/03/20");
                return _maxDate.Value;
            }
            set => _maxDate = value;
        }

        private Guid _sanadEKhtetamieGuid = Guid.Empty;

        public Guid MaliyearSanadEKhtetamieGuid
        {
            get
            {
                return _sanadEKhtetamieGuid;
            }
            set => _sanadEKhtetamieGuid = value;
        }

        private Guid _sanadMovaghatGuid = Guid.Empty;

        public Guid MaliyearSanadMovaghatGuid
        {
            get
            {
                return _sanadMovaghatGuid;
            }
            set => _sanadMovaghatGuid = value;
        }
        private int _year;

        public int MaliyearYear
        {
            get
            {
                // Zero or a negative year counts as unset, so the first read takes the year from
                // DateTime.Now converted to Shamsi.
                if (_year <= 0)
                    _year = Calendar.GetYearOfDateSh(PacketParser.Calendar.MiladiToShamsi(DateTime.Now));
                return _year;
            }
            // The setter never stores a non-positive year; assigning 0 stores the current Shamsi
            // year instead.
            set => _year = value <= 0 ? Calendar.GetYearOfDateSh(PacketParser.Calendar.MiladiToShamsi(DateTime.Now)) : value;
        }

        public string MaliyearSqlcnOld { get; set; }

        public Guid MaliyearGuidOld { get; set; }

        /// <summary>
        /// The year's closing stock count sheet; Guid.Empty when there is none.
        /// </summary>
        public Guid AnbarGardaniEkhtetamiyeGuid { get; set; }

        private Guid _maliYearGuid = Guid.Empty;
        public Guid MaliyearGuid
        {
            get
            {
                // Each instance makes its own new Guid on first read, so two instances differ
                // until MaliyearGuid is assigned.
                if (_maliYearGuid == Guid.Empty)
                    _maliYearGuid = Guid.NewGuid();
                return _maliYearGuid;
            }
            set => _maliYearGuid = value;
        }
    }
}
