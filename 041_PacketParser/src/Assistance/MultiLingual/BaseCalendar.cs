/*
 * Provides shared date-string helpers and a key-to-text lookup table for the calendar classes. The
 * constructor stores the file path and starts a background load. GetAllKey calls GetAll, which
 * holds a one-at-a-time semaphore while it checks the CSV file. It then either reads the file
 * through LoadFromFile or writes a starter file through CreateNewFile, and the resulting
 * dictionary lands in LstLangauge. GetValueAsync reads that dictionary and returns the key itself
 * while the load is unfinished or the key is absent. The date helpers pick fields out of separated
 * strings by position, log any exception and return 0, "0" or "00:00" instead of throwing.
 */
namespace PacketParser.Assistance.MultiLingual
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BusinessLayer;
    using Entities;
    using IO;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Threading;

    public abstract class BaseCalendar
    {
        #region 'Constructor'

        public BaseCalendar(string path)
        {
            FileName = path;

            // The load is fire-and-forget, so the constructor returns before LstLangauge is
            // filled. Any failure is logged inside GetAllKey rather than surfacing here.
            _ = Task.Run(GetAllKey);
        }
        #endregion

        #region 'Properties'
        public string FileName { get; }
        /// <summary>
        /// Stays null until the background load succeeds. Lookups treat null as "no translations
        /// yet".
        /// </summary>
        public System.Collections.Concurrent.ConcurrentDictionary<string, string> LstLangauge { get; set; }

        /// <summary>
        /// Allows one caller at a time into GetAll, so concurrent loads never read or create the
        /// file at the same time.
        /// </summary>
        private System.Threading.SemaphoreSlim _fileReadSemaphore = new System.Threading.SemaphoreSlim(1, 1);

        #endregion

        #region 'Methods'
        public abstract string GetDayNameOfWeek(DateTime dateM);


        /// <summary>
        /// Fields are taken by fixed position, so "2021/03/05" gives "2021", "03" and "05" whatever
        /// the separator is. A string shorter than 10 characters makes Substring throw, and the
        /// catch turns that into "0".
        /// </summary>
        internal string GetPartday_(string date, EnPartDate type)
        {
            try
            {
                string Year = date.Substring(0, 4);
                string Mounth = date.Substring(5, 2);
                string Day = date.Substring(8, 2);

                switch (type)
                {
                    case EnPartDate.Year:
                        return Year;
                    case EnPartDate.Mounth:
                        return Mounth;
                    case EnPartDate.Day:
                        return Day;
                    default:
                        return "0";
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "0";
            }
        }

        /// <summary>
        /// Records how far it got so the error log can say which step failed.
        /// </summary>
        internal int GetDayOfDate_(string dateSh)
        {
            int StartLine = 0;
            try
            {
                if (dateSh == "")
                {
                    return 0;
                }

                StartLine = 1;

                // Splits on a wide set of separators, so "1400-07-15" and "1400/07/15" both end up
                // with the day as the third token, 15.
                List<string> Splits = dateSh.SplitString(" /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:");
                StartLine = 2;

                if (Splits.Count > 2)
                {
                    return Splits[2].ParseToInt();
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"The Error Line IS: {StartLine} ");
                return 0;
            }
        }

        internal string Minutes2TimeFormat_(int min)
        {
            try
            {
                // The sign is dropped, so -75 and 75 both give "01:15". Hours are not wrapped at
                // 24, so 1500 minutes gives "25:00".
                min = Math.Abs(min);
                int Hour = min / 60;
                int Min = min % 60;
                string res = Hour.ToString();

                if (Hour < 10)
                {
                    res = "0" + Hour.ToString();
                }

                res += ":";
                if (Min > 9)
                {
                    res += Min.ToString();
                }
                else
                {
                    res = res + "0" + Min.ToString();
                }

                return res;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "00:00";
            }
        }

        internal int GetYearOfDate_(string dateSh)
        {
            try
            {
                string Result = "";

                if (string.IsNullOrEmpty(dateSh))
                {
                    return 0;
                }

                // Fewer than three slash-separated parts means the string is not a full date, and
                // the result is 0.
                if (dateSh.Split('/').Length <= 2)
                {
                    return 0;
                }

                Result = dateSh.Split('/')[0];

                // A year written as "00" is read as 1400, so "00/05/12" yields 1400.
                if (Result == "00")
                {
                    Result = "1400";
                }

                return int.Parse(Result);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        // Format: '1382/11/13'.GetMonthOfDate() = 11
        internal int GetMonthOfDate_(string date)
        {
            try
            {
                if (string.IsNullOrEmpty(date))
                {
                    return 0;
                }

                // Needs at least three slash-separated parts. A non-numeric month makes int.Parse
                // throw, and the catch returns 0.
                if (date.Split('/').Length <= 2)
                {
                    return 0;
                }

                return int.Parse(date.Split('/')[1]);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }


        public string ToLongTimeString_(DateTime dateM)
        {
            try
            {
                // Formatted with the current thread culture, so the layout varies by machine.
                return dateM.ToLongTimeString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "00:00";
            }
        }

        public string DateToFormatTime_(DateTime dateM)
        {
            try
            {
                int hour = dateM.Hour;
                int min = dateM.Minute;

                // Rounds to the nearest minute, with exactly 30 seconds rounding down. For
                // example, 10:59:45 becomes 11:00 through the carry below. Because the hour is not
                // wrapped, 23:59:45 gives "24:00".
                if (dateM.Second <= 30)
                {
                    return hour.ToString("00") + ":" + min.ToString("00");
                }

                min++;
                if (min == 60)
                {
                    min = 0;
                    hour++;
                }
                return hour.ToString("00") + ":" + min.ToString("00");
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
        }



        public async Task<ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>> GetAll(string FileName)
        {
            ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>> ret = new ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>();
            try
            {
                // Waits before the try block, so the finally block releases a slot this call
                // actually took.
                await _fileReadSemaphore.WaitAsync();

                // A missing file returns the empty result without creating anything. The
                // CreateNewFile branch below runs only when the file exists but CsvFile.Exsist
                // reports an error.
                if (!File.Exists(FileName))
                {
                    return ret;
                }
                ret.AddReturnedValue(CsvFile.Exsist(FileName));
                if (!ret.HasError)
                {
                    ret.AddReturnedValue(await LoadFromFile(FileName));
                }
                else
                {
                    ret.AddReturnedValue(await CreateNewFile(FileName));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                _fileReadSemaphore.Release();
            }
            return ret;
        }

        /// <summary>
        /// Runs at most one load. If LstLangauge is already set, nothing is reread. On a failed
        /// load the dictionary stays null, and lookups keep returning keys unchanged.
        /// </summary>
        private async Task GetAllKey()
        {
            try
            {
                if (LstLangauge != null)
                {
                    return;
                }

                ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>> ret = await this.GetAll(FileName);

                if (ret.HasError)
                {
                    return;
                }

                LstLangauge = ret.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        /// <summary>
        /// Contains no await, so it completes synchronously. Empty or null keys give "", and
        /// unknown keys come back as the key itself.
        /// </summary>
        public async Task<string> GetValueAsync(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }
            if (LstLangauge == null)
            {
                return key;
            }
            try
            {
                if (LstLangauge.TryGetValue(key, out string Value))
                {
                    return Value;
                }
                return key;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return key;
            }
        }

        private async Task<ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>> LoadFromFile(string FileName)
        {
            ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>> ret = new ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>() { value = new ConcurrentDictionary<string, string>() };
            try
            {
                ReturnedSaveFuncInfoWithValue<List<string>> lst = CsvFile.Read(FileName);

                if (lst.HasError)
                {
                    // Returns null instead of a result object when the CSV read fails.
                    return null;
                }

                foreach (var item in lst.value)
                {
                    Language lang = new Language(item);
                    try
                    {
                        // Rows with an empty key are skipped. TryAdd keeps the first value for a
                        // repeated key, so later duplicates are ignored.
                        if (!string.IsNullOrEmpty(lang.KeyLang))
                        {
                            ret.value.TryAdd(lang.KeyLang, lang.ValueLang);
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        private async Task<ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>> CreateNewFile(string FileName)
        {
            List<string> LinesForAdd = new List<string>();
            ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>> ret = new ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>();
            try
            {
                // The starter file holds a header row and one sample row. It is reread straight
                // away so the caller gets a dictionary built the same way as for an existing file.
                LinesForAdd.Add("KeyLang,ValueLang");
                LinesForAdd.Add("Key,Value");

                ret.AddReturnedValue(await CsvFile.CrerateNewAsync(FileName, LinesForAdd));
                ret.AddReturnedValue(await LoadFromFile(FileName));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
    }
}
