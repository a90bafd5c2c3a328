/*
 * Keeps the list of companies, each owning its fiscal years, in one encrypted JSON file under the
 * application startup folder. It also tracks which company is current for each context key in a
 * static in-memory dictionary. Every read goes through LoadFromFile and every write replaces the
 * whole file through SaveTofile, so each operation loads the full list, changes it and writes it
 * back. Company ordinals and fiscal-year ordinals are display orders starting at 1: Save fills in
 * missing ones, and Remove and the list methods renumber them. Errors are logged through
 * WebErrorLog and, except in SetDefaultCompanies and the file helpers, rethrown.
 */
using PacketParser;
using PacketParser.Entities;
using SmartAssembly.Attributes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AccountingDal.SqlServerMaliYearClass
{
    [DoNotPruneType]
    public class SqlCompany
    {
        /// <summary>
        /// The same key encrypts and decrypts both the company file and the older fiscal-years
        /// file. A file written with a different key fails to decrypt, and the loaders then quietly
        /// return an empty list.
        /// </summary>
        private const string FileEncryptionKey = "<file-encryption-key>";

        /// <summary>
        /// Current company per context key. It is held only in memory and shared by all instances;
        /// SetCurrent and Save replace an entry by removing it and adding it again.
        /// </summary>
        protected static ConcurrentDictionary<string, SqlCompany> _dictionary = new ConcurrentDictionary<string, SqlCompany>();

        public Guid Guid { get; set; }
        public string Name { get; set; }
        public short Ordinal { get; set; }
        /// <summary>
        /// Fiscal years owned by this company. Their Ordinal values give the order within the
        /// company, and AddMaliYearToList and RemoveMaliYearFromList renumber them 1..n.
        /// </summary>
        public List<SqlMaliYears> MaliYears { get; set; }

        /// <summary>
        /// Returns the company cached for the context by SetCurrent or Save. A null, empty or
        /// unknown key gives null, and the file is never read here.
        /// </summary>
        public static SqlCompany GetCurrent(string contextGuid)
        {
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                {
                    return null;
                }

                if (_dictionary.TryGetValue(contextGuid, out var sqlCompany))
                {
                    return sqlCompany;
                }

                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// A null contextGuid makes the dictionary throw ArgumentNullException, which is logged and
        /// rethrown.
        /// </summary>
        public static void SetCurrent(string contextGuid, SqlCompany company)
        {
            try
            {
                _dictionary.TryRemove(contextGuid, out _);
                _dictionary.TryAdd(contextGuid, company);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Seeds the company file from the older fiscal-years file, turning each stored year into
        /// its own company named after that year. Exceptions are logged and not rethrown.
        /// </summary>
        public static void SetDefaultCompanies()
        {
            try
            {
                var oldListMaliYears = LoadOldFiscalYearsFile();
                // A missing file, a null list or an empty list ends here without writing, so the
                // company file is overwritten only when old years exist.
                if (oldListMaliYears?.MaliYear?.Any() != true)
                {
                    return;
                }
                var companies = new List<SqlCompany>();
                // Newest first: years created at times t1 < t2 < t3 become companies with ordinals
                // 1 (t3), 2 (t2) and 3 (t1).
                var oldItemsMalis = oldListMaliYears.MaliYear.OrderByDescending(q => q.CreateTime).ToList();
                short ordinal = 1;
                foreach (var mali in oldItemsMalis)
                {
                    // Each company holds exactly this one year, so the year's own ordinal is 1.
                    mali.Ordinal = 1;
                    mali.Policy = MaliYearPolicy.Sanadmali;
                    var newCompany = new SqlCompany()
                    {
                        Guid = Guid.NewGuid(),
                        Name = mali.MaliYearName,
                        Ordinal = ordinal,
                        MaliYears = new List<SqlMaliYears>(1) { mali }

                    };
                    companies.Add(newCompany);
                    ordinal++;
                }

                // The whole company file is rewritten, so any companies already stored are
                // replaced by the migrated ones rather than merged.
                SaveTofile(companies);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public static List<SqlCompany> GetAll()
        {
            try
            {
                var result = LoadFromFile();
                // LoadFromFile never returns null. Each call rereads and decrypts the file, so the
                // returned objects are freshly deserialized and separate from those of earlier
                // calls.
                return result?.OrderBy(q => q.Ordinal)?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static SqlCompany Get(string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                var items = GetAll();
                if (items == null || !items.Any())
                {
                    return null;
                }

                // Names are compared with exact ordinal string equality, so case and spacing
                // matter. If names repeat, the match with the lowest ordinal wins.
                return items.FirstOrDefault(q => q.Name == name);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves each non-null item through Save, so the file is read and rewritten once per item.
        /// An exception stops the loop, leaving the earlier items saved.
        /// </summary>
        public static void SaveRange(string contextGuid, List<SqlCompany> list)
        {
            try
            {
                if (list == null || !list.Any())
                {
                    return;
                }

                foreach (var item in list)
                {
                    item?.Save(contextGuid);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Upserts this company by Guid: any stored copy is dropped and this instance is appended,
        /// and GetAll later sorts the list by Ordinal.
        /// </summary>
        public void Save(string contextGuid)
        {
            try
            {
                var companies = GetAll();
                if (companies == null)
                {
                    companies = new List<SqlCompany>();
                }

                var current = companies?.FirstOrDefault(q => q.Guid == Guid);
                if (current != null)
                {
                    companies.Remove(current);
                }

                if (Ordinal <= 0)
                {
                    // An ordinal of zero or less is treated as unset and becomes one past the
                    // highest other stored ordinal. For example, stored 1, 2, 4 gives 5; with no
                    // other companies it is 1.
                    Ordinal = companies?.Any() == true ? ((short)(companies.Max(q => q.Ordinal) + 1)) : (short)1;
                }

                companies.Add(this);
                if (MaliYears?.Any() == true)
                {
                    foreach (var item in MaliYears)
                    {
                        if (item.Ordinal <= 0)
                        {
                            // Each unset year ordinal is computed at the moment it is assigned, so
                            // years 1, 2, 0, 0 become 1, 2, 3, 4.
                            item.Ordinal = GetMaxOrdinal();
                        }
                    }
                }
                // The cached company is refreshed only for a context that already has an entry,
                // whichever company that entry held. Saving alone therefore never makes a company
                // current for a new context.
                _dictionary.TryGetValue(contextGuid, out var sqlCompany);
                if (sqlCompany != null)
                {
                    _dictionary.TryRemove(contextGuid, out _);
                    _dictionary.TryAdd(contextGuid, this);
                }

                SaveTofile(companies);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Deletes the stored company with this Guid and renumbers the rest 1..n in their old
        /// order, e.g. 1, 2, 3 without 2 becomes 1, 2. An unknown Guid leaves the file unchanged,
        /// and the context cache is not touched.
        /// </summary>
        public void Remove()
        {
            try
            {
                var companies = GetAll();
                if (companies == null || !companies.Any())
                {
                    return;
                }

                var current = companies?.FirstOrDefault(q => q.Guid == Guid);
                if (current == null)
                {
                    return;
                }

                companies.Remove(current);
                companies = companies.OrderBy(q => q.Ordinal).ToList();
                short ordinal = 1;
                foreach (var item in companies)
                {
                    item.Ordinal = ordinal;
                    ordinal++;
                }
                SaveTofile(companies);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets this instance to ordinal 1 in memory and shifts every stored company down one
        /// place, e.g. 1, 2 becomes 2, 3. This instance is written only by a later Save; if it is
        /// already stored, its stored copy is shifted too. With no stored companies nothing is
        /// written.
        /// </summary>
        public void SetFirstOrdinal()
        {
            try
            {
                Ordinal = 1;
                var companies = GetAll();
                if (companies == null || !companies.Any())
                {
                    return;
                }

                foreach (var item in companies)
                {
                    item.Ordinal++;
                }
                SaveTofile(companies);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Moves this company by swapping places: Save writes the new value, then the other company
        /// holding that ordinal takes the old one. For example, moving from 3 to 1 sends the
        /// company at 1 to 3.
        /// </summary>
        public void ChangeOrdinal(string contextGuid, short value)
        {
            try
            {
                var currentOrdinal = Ordinal;
                Ordinal = value;
                Save(contextGuid);
                // The list is reloaded because Save has just rewritten the file, so it holds this
                // company's new ordinal next to the one it collides with.
                var companies = GetAll();
                if (companies == null || !companies.Any())
                {
                    return;
                }

                var current = companies.FirstOrDefault(q => q.Ordinal == Ordinal && q.Guid != Guid);
                if (current != null)
                {
                    current.Ordinal = currentOrdinal;
                }
                SaveTofile(companies);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns one past the highest year ordinal, or 1 when there are none; ordinals 1, 3 give
        /// 4, not the gap 2.
        /// </summary>
        public short GetMaxOrdinal()
        {
            try
            {
                if (MaliYears?.Any() != true)
                {
                    return 1;
                }

                return (short)(MaliYears.Max(q => q.Ordinal) + 1);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public void RemoveMaliYearFromList(string contextGuid, Guid guid)
        {
            try
            {
                // SingleOrDefault throws if two years share the Guid. An unknown Guid returns
                // without saving.
                var mali = MaliYears?.SingleOrDefault(q => q.Guid == guid);
                if (mali == null)
                {
                    return;
                }
                MaliYears.Remove(mali);
                // The sorted copy holds the same objects, so renumbering it changes the ordinals
                // inside MaliYears while that list keeps its own order.
                var items = MaliYears?.OrderBy(q => q.Ordinal)?.ToList();
                if (items != null && items.Any())
                {
                    short order = 1;
                    foreach (var item in items)
                    {
                        item.Ordinal = order;
                        order++;
                    }
                }
                this.Save(contextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Adds or replaces a fiscal year by Guid, places it first, renumbers the years and saves
        /// the company. A null data is ignored.
        /// </summary>
        public void AddMaliYearToList(string contextGuid, SqlMaliYears data)
        {
            try
            {
                if (data == null)
                {
                    return;
                }

                if (MaliYears == null)
                {
                    MaliYears = new List<SqlMaliYears>();
                }

                var current = MaliYears.SingleOrDefault(q => q.Guid == data.Guid);

                if (current != null)
                {
                    MaliYears.Remove(current);
                }

                // With ordinal 0 the stable sort places this year ahead of the years with positive
                // ordinals. Existing 1, 2 plus this year gives this year 1 and the others 2 and 3.
                data.Ordinal = 0;
                MaliYears.Add(data);
                short ordinal = 1;
                foreach (var item in MaliYears.OrderBy(q => q.Ordinal))
                {
                    item.Ordinal = ordinal;
                    ordinal++;
                }

                this.Save(contextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads MaliYears.txt from the SqlMaliYearsData folder beside the executable, creating the
        /// folder if it is missing.
        /// </summary>
        private static SqlListMaliYears LoadOldFiscalYearsFile()
        {
            using (new JaegerMonitor())
            {
                var result = new SqlListMaliYears();
                try
                {
                    string path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "SqlMaliYearsData");
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }

                    path += "\\MaliYears.txt";
                    if (System.IO.File.Exists(path))
                    {
                        try
                        {
                            // Read, decrypt and JSON errors are swallowed here without logging,
                            // leaving the empty list from above.
                            var txt = System.IO.File.ReadAllText(path);
                            txt = Encryption.DecryptString(txt, FileEncryptionKey);
                            result = Json.FromJson<SqlListMaliYears>(txt);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    // A JSON text that parses to null is replaced, so callers always get a list.
                    if (result == null)
                    {
                        result = new SqlListMaliYears();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Loads SqlCompaniesData.txt the same way. A missing file or unreadable content gives an
        /// empty list, never null, and only folder errors are logged.
        /// </summary>
        private static List<SqlCompany> LoadFromFile()
        {
            using (new JaegerMonitor())
            {
                var result = new List<SqlCompany>();
                try
                {
                    string path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "SqlMaliYearsData");
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }

                    path += "\\SqlCompaniesData.txt";
                    if (System.IO.File.Exists(path))
                    {
                        try
                        {
                            var txt = System.IO.File.ReadAllText(path);
                            txt = Encryption.DecryptString(txt, FileEncryptionKey);
                            result = Json.FromJson<List<SqlCompany>>(txt);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    if (result == null)
                    {
                        result = new List<SqlCompany>();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Replaces the company file with a single line holding the encrypted JSON of the whole
        /// list. Failures are logged and swallowed, so callers such as Save are not told when the
        /// write fails.
        /// </summary>
        private static void SaveTofile(List<SqlCompany> list)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    string path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "SqlMaliYearsData");
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    path += "\\SqlCompaniesData.txt";
                    // File.Delete does nothing when the file is absent, so the first save also
                    // works. The file is then created empty and appended to in UTF-8.
                    System.IO.File.Delete(path);
                    System.IO.File.Create(path).Close();
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path, true, System.Text.Encoding.UTF8))
                    {
                        sw.WriteLine(Encryption.EncryptData(PacketParser.Json.ToStringJson(list), FileEncryptionKey));
                        sw.Close();
                    }
                    return;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return;
                }
            }
        }
    }
}
