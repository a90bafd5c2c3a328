/*
 * Accounting settings for the date window used for cheques and installments, plus a maximum day
 * count that defaults to 90.
 */
using System;
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {

        #region DateAndTimePriodSettings

        public class DateAndTimePriodSettings
        {
            private DateTime? _startDate;

            public DateTime ChequeAndInstallmentStartDate
            {
                get
                {
                    // No date is held until the property is set or read. The first read stores the
                    // time one year before the current local time, and later reads return that
                    // same stored value.
                    if (_startDate.HasValue == false)
                        _startDate = DateTime.Now.AddYears(-1);
                    return _startDate.Value;
                }
                set
                {
                    this._startDate = value;
                }
            }

            private DateTime? _endDate;

            public DateTime ChequeAndInstallmentEndDate
            {
                get
                {
                    // Same lazy rule: the first read stores ten years after the current local
                    // time, fixed from then on.
                    if (_endDate.HasValue == false)
                        _endDate = DateTime.Now.AddYears(10);
                    return _endDate.Value;
                }
                set
                {
                    this._endDate = value;
                }
            }
            [DefaultValue(90)]
            public int ResidMaxDays { get; set; } = 90;


        }
        #endregion DateAndTimePriodSettings;
    }
}
