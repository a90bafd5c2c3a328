/*
 * Keeps the list of locally stored fiscal-year entries in one shared instance. The instance is
 * loaded lazily from an encrypted JSON file, MaliYears.txt, in a ClientNetDatabase folder under
 * the application startup path. LoadFromFile creates the folder if needed. It decrypts and parses
 * the file and falls back to an empty list on any failure. SaveTOfile rewrites the file from the
 * shared instance, and Delete calls it after removing an entry.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AccountingDal.SqliteMaliYearClass
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType()]
    public class ListMaliYears
    {
        /// <summary>
        /// The same key encrypts on save and decrypts on load. A file that cannot be decrypted with
        /// it loads as an empty list.
        /// </summary>
        private const string EncryptionKey = "<encryption-key>";

        /// <summary>
        /// A public field that is serialized as the file's content.
        /// </summary>
        public List<MaliYears> MaliYear = new List<MaliYears>();

        public static ListMaliYears _instance;
        /// <summary>
        /// An empty list gives 1. Otherwise the result is the highest id plus 1, e.g. ids 1, 4, 2
        /// give 5. Any exception is logged and gives 0.
        /// </summary>
        public int NextId()
        {

            try
            {
                if (MaliYear.Count == 0)
                {
                    return 1;
                }

                var Max = MaliYear.OrderByDescending(d => d.id).FirstOrDefault();
                if (Max != null)
                {
                    return Max.id + 1;

                }

                else
                {
                    return 0;
                }

            }
            catch (Exception EX)
            {
                WebErrorLog.ErrorLogInstance.StartLog(EX);
                return 0;
            }
        }
        /// <summary>
        /// Returns the first entry with this id, or null if none matches.
        /// </summary>
        public MaliYears SelectMaliyears(int id)
        {
            try
            {
                return MaliYear.Where(p => p.id == id).FirstOrDefault();
            }
            catch (Exception EX)
            {
                WebErrorLog.ErrorLogInstance.StartLog(EX);
                return null;
            }
        }
        /// <summary>
        /// The first read loads from the file. The setter replaces the instance without saving it.
        /// </summary>
        public static ListMaliYears ListMaliYearsInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = LoadFromFile();
                }
                return _instance;
            }

            set { _instance = value; }
        }
        private static ListMaliYears LoadFromFile()
        {
            using (var perform = new JaegerMonitor("LoadFromFile"))
            {
                var retLi = new ListMaliYears();
                try
                {
                    // The folder is created even on a pure read.
                    var Path1 = Path.Combine(System.Windows.Forms.Application.StartupPath, "ClientNetDatabase");
                    if (!Directory.Exists(Path1))
                    {
                        Directory.CreateDirectory(Path1);
                    }

                    Path1 = Path1 + "\\MaliYears.txt";
                    if (File.Exists(Path1))
                    {
                        try
                        {
                            // Decryption or parse errors are ignored on purpose. They leave the
                            // empty list built above.
                            var string1 = File.ReadAllText(Path1).DecryptString(EncryptionKey);
                            retLi = FromJson(string1);
                        }
                        catch (Exception)
                        {
                        }

                    }

                }
                catch (Exception EX)
                {
                    Log.Error(EX, "");
                }
                finally
                {
                    // FromJson returns null on failure, and this turns that into an empty list.
                    if (retLi == null) retLi = new ListMaliYears();
                }
                return retLi;
            }
        }

        public string SaveTOfile()
        {
            using (var perform = new JaegerMonitor("SaveTOfile"))
            {
                try
                {
                    var Path1 = Path.Combine(System.Windows.Forms.Application.StartupPath, "ClientNetDatabase");
                    if (!Directory.Exists(Path1))
                    {
                        Directory.CreateDirectory(Path1);
                    }

                    Path1 = Path1 + "\\MaliYears.txt";
                    // The old file is removed and an empty one is created. The writer then appends
                    // the encrypted JSON and a newline.
                    File.Delete(Path1);
                    File.Create(Path1).Close();

                    using (var writer = new StreamWriter(Path1, true, Encoding.UTF8))
                    {
                        var stringPerson =
                            ToJson(ListMaliYearsInstance);
                        writer.WriteLine(stringPerson.EncryptData(EncryptionKey));
                        writer.Close();
                    }
                    // An empty string means success. Otherwise the caller gets the exception
                    // message plus any inner message.
                    return "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return ex.Message + "Inner Ex :   " + ex.InnerException?.Message;
                }
            }
        }
        /// <summary>
        /// Removes the first entry with this id and saves. It returns true even when the save
        /// fails, because SaveTOfile's message is ignored.
        /// </summary>
        public bool Delete(int id)
        {
            try
            {
                var li = MaliYear.Where(p => p.id == id).FirstOrDefault();
                if (li != null)
                {
                    MaliYear.Remove(li);
                    SaveTOfile();
                    return true;
                }
                return false;

            }
            catch (Exception EX)
            {
                WebErrorLog.ErrorLogInstance.StartLog(EX);
                return false;
            }
        }

        private static string ToJson(ListMaliYears obj)
        {
            using (var perform = new JaegerMonitor("ToJson"))
            {
                try
                {
                    // On failure this returns "", so the file would hold an encrypted empty
                    // string.
                    return obj.ToStringJson();
                }
                catch (Exception EX)
                {
                    Log.Error(EX, "");
                }

                return "";
            }
        }

        private static ListMaliYears FromJson(string Json)
        {
            using (var perform = new JaegerMonitor("FromJson"))
            {
                try
                {
                    return Json.FromJson<ListMaliYears>();
                }
                catch (Exception EX)
                {
                    Log.Error(EX, "");
                }

                return null;
            }
        }
    }
}
