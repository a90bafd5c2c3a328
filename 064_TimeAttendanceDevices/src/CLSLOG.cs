/*
 * Parses one delimited attendance log line into a person number, a mode, a terminal number and a
 * timestamp. The caller gives the separator and the column index of each field. An index that is
 * negative or past the last column leaves that property at its default. The date text is built by
 * joining the available date and time columns and is parsed by Utilities.ParsToDateFromShOrMiDate.
 * Any exception is logged together with the last step marker reached, and the properties not yet
 * set keep their defaults.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeAttendanceDevices
{
    public class CLSLOG
    {
        public int RecordNo { get; private set; }
        public DateTime DateM { get; private set; }=DateTime.Now;
        public int TerminalNo { get; private set; }=0;
        public int PersonNo { get; private set; }=0;
        public short Mode { get; private set; }=0;

        /// <summary>
        /// Apart from rowData, seprator and deviceNo, the short arguments are column positions, not
        /// values. deviceNo is used directly as the terminal number.
        /// </summary>
        public CLSLOG(string rowData, string seprator, short personNo, short dateM, short time, short type, short deviceNo, short indexDateSh)
        {
            LoadData(rowData, seprator, personNo, dateM, time,  type, deviceNo, indexDateSh);
        }
        private void LoadData(string rowData, string seprator, short indexPersonNo, short indexDateM, short indexTime, short indexType, short deviceNo, short indexDateSh)
        {
            // ln records the last step reached, so the error log can show how far parsing got
            // before it failed.
            int ln = 0;
            try
            {
                ln = 1;
                // NUL characters are removed before Text.FixString runs, so padded device strings
                // do not leave trailing junk in the last column.
                rowData = Text.FixString(rowData.Replace("\0",""));
                ln = 5;
                List<string> seps = new List<string>();
                ln = 6;
                seps.Add(seprator);
                ln = 7;
                // StringSplitOptions.None keeps empty columns, so indexes stay aligned with
                // positions; for example, "12,,3" splits into three columns with an empty middle
                // one.
                List<string> colsData = rowData.Split(seps.ToArray(),StringSplitOptions.None).ToList();
                ln = 8;
                int valInt = 0;
                if (indexPersonNo >= 0 && indexPersonNo < colsData.Count() )
                {
                    ln = 9;
                    // The TryParse result is ignored. On failure valInt becomes 0, so a
                    // non-numeric person column gives PersonNo 0.
                    Int32.TryParse(colsData[indexPersonNo],out valInt);
                    ln = 10;
                    PersonNo = valInt;
                }

                ln = 11;
                if (indexType >= 0 && indexType < colsData.Count())
                {
                    ln = 12;
                    Int32.TryParse(colsData[indexType], out valInt);
                    ln = 13;
                    // valInt was overwritten by the TryParse just above, which yields 0 on
                    // failure. The cast to short keeps only the low 16 bits of larger values.
                    Mode = (short)valInt;
                }


                ln = 14;
                TerminalNo = Int32.Parse(deviceNo.ToString());

                ln = 15;
                string strDate;
                strDate = "";
                // The time column comes first, and each date column that is present is then
                // prepended with a space. With columns M="A", time="B" and Sh="C", strDate becomes
                // "C A B"; if the time column is missing, it becomes "C A ".
                if (indexTime >= 0 && indexTime < colsData.Count()) strDate = colsData[indexTime];
                ln = 16;
                if (indexDateM >= 0 && indexDateM < colsData.Count())
                {
                    ln = 17;
                    strDate = colsData[indexDateM] + " " + strDate;
                }

                ln = 19;
                if (indexDateSh >= 0 && indexDateSh < colsData.Count())
                {
                    ln = 20;
                    strDate = colsData[indexDateSh] + " " + strDate;
                }
                // If parsing throws here, the exception goes to the catch below and DateM keeps
                // its default of the construction time.
                DateM = Utilities.ParsToDateFromShOrMiDate(strDate);
            }
            catch (Exception er)
            {
                WebErrorLog.ErrorLogInstance.StartLog(er, "private void LoadData(string rowData, string se, short indexPersonNo, short indexDateSh, short indexDateM, line: " + ln.ToString());
            }
        }
    }
}
