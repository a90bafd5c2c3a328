/*
 * Keeps a serializable list of SqlMaliYears in a lazily loaded static instance. The instance is
 * backed by an encrypted JSON file, SqlMaliYearsData\MaliYears.txt under the startup folder. The
 * first read of ListMaliYearsInstance decrypts and deserializes that file, falling back to an
 * empty list. Lookups and deletions work on MaliYear by Guid. SaveTOfile writes
 * ListMaliYearsInstance, not the object it is called on, so changes are persisted only when made
 * to that shared instance.
 */
using PacketParser.Entities;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PacketParser;

namespace AccountingDal.SqlServerMaliYearClass
{
    [DoNotPruneType, Serializable]
    public class SqlListMaliYears
    {
        /// <summary>
        /// Searched with FirstOrDefault, so when Guids repeat only the first match is found or
        /// removed per call.
        /// </summary>
        public List<SqlMaliYears> MaliYear = new List<SqlMaliYears>();


        private static SqlListMaliYears _instance;
        public static SqlListMaliYears ListMaliYearsInstance
        {
            get
            {
                // Loaded on first read. Setting the property to null makes the next read load from
                // disk again.
                return _instance ?? (_instance = LoadFromFile());
            }
            set { _instance = value; }
        }

        public SqlMaliYears SelectMaliyears(Guid guid)
        {
            try
            {
                return MaliYear.FirstOrDefault(p => p.Guid == guid);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Never returns null. A missing file, a decryption failure or a parse failure all yield an
        /// empty list.
        /// </summary>
        private static SqlListMaliYears LoadFromFile()
        {
            using (new JaegerMonitor())
            {
                SqlListMaliYears list = new SqlListMaliYears();
                try
                {
                    string path = Path.Combine(Application.StartupPath, "SqlMaliYearsData");
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    path = path + @"\MaliYears.txt";
                    if (File.Exists(path))
                    {
                        try
                        {
                            // A decryption error is swallowed here. A parse error makes FromJson
                            // return null, and the finally block below replaces that null.
                            list = FromJson(Encryption.DecryptString(File.ReadAllText(path), "ENCRYPTION_KEY_PLACEHOLDER"));
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");

                }
                finally
                {
                    if (list == null)
                    {
                        list = new SqlListMaliYears();
                    }
                }
                return list;
            }
        }

        public string SaveTOfile()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    string path = Path.Combine(Application.StartupPath, "SqlMaliYearsData");
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    path = path + @"\MaliYears.txt";
                    // The old file is removed and an empty one created before writing. So although
                    // the writer opens in append mode, the new text replaces earlier content.
                    File.Delete(path);
                    File.Create(path).Close();
                    using (StreamWriter writer = new StreamWriter(path, true, Encoding.UTF8))
                    {
                        writer.WriteLine(Encryption.EncryptData(ToJson(ListMaliYearsInstance), "ENCRYPTION_KEY_PLACEHOLDER"));
                        writer.Close();
                    }
                    // An empty string means success. On failure the message and any inner
                    // exception message are returned instead.
                    return "";

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return ex.Message + "Inner Ex :   " + ex.InnerException?.Message;
                }
            }
        }

        public bool Delete(Guid guid)
        {
            try
            {
                SqlMaliYears year = MaliYear.FirstOrDefault(p => p.Guid == guid);
                if (year == null) return false;
                MaliYear.Remove(year);
                // The result of SaveTOfile is not checked, so true means the entry was removed
                // from memory even if writing failed.
                SaveTOfile();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }



        private static string ToJson(SqlListMaliYears obj)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return Json.ToStringJson(obj, false);
                }
                catch (Exception ex){            Serilog.Log.Error(ex,"");
            // On a serialization error an empty string is returned, and SaveTOfile encrypts and
            // writes it as is.
            return "";
                }
            }
        }

        private static SqlListMaliYears FromJson(string json)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return Json.FromJson<SqlListMaliYears>(json);
                }
                catch (Exception ex){            Serilog.Log.Error(ex,"");
            // Null here is turned into an empty list by LoadFromFile's finally block.
            return null;
                }
            } 
        }
    }
}
