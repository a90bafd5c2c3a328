/*
 * Holds a sanad header (DateM and Description) with its SanadDet rows, and moves it between text
 * files and a SanadBusiness object. Save writes "date<TAB>description" followed by one
 * CRLF-prefixed row line into the first free Sanad_N.xml under the Sanad_Hoghogh folder beside the
 * executable. The path constructor reads such a file back: the first line feeds LoadFromFile and
 * each later line feeds SanadDet.FromString. Because lines are split on '\n', each line but the
 * last keeps its '\r', which ends up in that line's last field. LoadData reads every file in the
 * folder, and ToBusiness turns one sanad into a temporary SanadBusiness. Errors are logged, not
 * thrown.
 */
namespace TimeAttendanceDAL.Dal.DALNENORSanad
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using EntityCache.Business;
    using PacketParser;
    using PacketParser.Entities;
    using SmartAssembly.Attributes;

    [DoNotPruneType]
    [Serializable]
    public class Sanad
    {
        /// <summary>
        /// After Load this can hold null entries, because FromString returns null for any line that
        /// does not have exactly five tab-separated fields.
        /// </summary>
        public List<SanadDet> List { get; set; } = new List<SanadDet>();
        public string Description { get; set; } = "";
        /// <summary>
        /// Keeps the current time when the header's date does not parse.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;

        public Sanad()
        {
        }
        /// <summary>
        /// Load already catches its own errors, so a bad file yields a Sanad with default header
        /// fields and whatever rows were read.
        /// </summary>
        public Sanad(string path, bool isRemoveFileAfterRead)
        {
            try
            {
                Load(path, isRemoveFileAfterRead);
            }
            catch (Exception exception)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// With the flag set, the file is deleted right after it is read and before it is parsed,
        /// so a parse failure still loses the file.
        /// </summary>
        private void Load(string path, bool isRemoveFileAfterRead)
        {
            try
            {
                string txt = File.ReadAllText(path);
                if (isRemoveFileAfterRead)
                    File.Delete(path);
                List = new List<SanadDet>();
                // Split returns at least one element, so res[0] exists even for an empty file.
                var res = txt.Split(new[] { '\n' }).ToList();
                if (res.Count <= 1)
                {
                    LoadFromFile(res[0]);
                    return;
                }
                LoadFromFile(res[0]);
                // Every later line becomes a row, including a blank trailing line, which
                // FromString turns into null.
                for (int i = 1; i < res.Count; i++)
                {
                    List.Add(SanadDet.FromString(res[i]));
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// The header's first field must match "yyyy/MMMM/dd HH:mm" exactly. MMMM is the full month
        /// name in the current culture, so a file must be read under a culture with the same month
        /// names it was written with.
        /// </summary>
        private void LoadFromFile(string fileContents)
        {
            try
            {
                var res = fileContents.Split('\t').ToList();
                if (DateTime.TryParseExact(res[0].Trim(), "yyyy/MMMM/dd HH:mm", CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dateM))
                    DateM = dateM;
                // With no tab, Description keeps its previous value, which is "" on a new object.
                if (res.Count <= 1)
                    return;
                // Only the second field is used; any further tab-separated fields on the header
                // line are ignored.
                Description = res[1];
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        public bool Save()
        {
            try
            {
                // Uses the same format string and current culture that LoadFromFile parses with.
                string txt = DateM.ToString("yyyy/MMMM/dd HH:mm") + "\t" + Description;
                foreach (SanadDet row in List)
                {
                    txt += "\r\n" + row;
                }
                // NextFileName gives "" when all 1000 names are taken or on error.
                // File.WriteAllText then throws, and Save returns false.
                string name = NextFileName;
                File.WriteAllText(name, txt);
                return true;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return false;
            }
        }
        /// <summary>
        /// Builds one Sanad per file in DirectoryName, whatever the file's extension.
        /// </summary>
        public static List<Sanad> LoadData(bool isRemoveFileAfterRead)
        {
            List<Sanad> ret = new List<Sanad>();
            try
            {
                var files = Directory.GetFiles(DirectoryName);
                if (!files.Any())
                {
                    return ret;
                }
                for (int i = 0; i < files.Count(); i++)
                {
                    ret.Add(new Sanad(files[i], isRemoveFileAfterRead));
                    if (isRemoveFileAfterRead)
                        File.Delete(files[i]);
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return ret;
        }
        /// <summary>
        /// Creates the folder on first access if needed. It returns "" on error, which makes a
        /// later GetFiles throw into the caller's catch.
        /// </summary>
        public static string DirectoryName
        {
            get
            {
                try
                {
                    string dirRet = Application.StartupPath + "\\Sanad_Hoghogh";
                    if (!Directory.Exists(dirRet))
                    {
                        Directory.CreateDirectory(dirRet);

                    }
                    return dirRet;
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                    return "";
                }
            }
        }
        /// <summary>
        /// Probes Sanad_1.xml up to Sanad_1000.xml and returns the first path that does not exist.
        /// For example, if Sanad_1 and Sanad_2 exist, it returns ...\Sanad_3.xml. The name is not
        /// reserved, so two saves at the same moment can get the same path.
        /// </summary>
        public string NextFileName
        {
            get
            {
                try
                {
                    string fileName = "Sanad_";
                    for (int i = 1; i <= 1000; i++)
                    {
                        if (!File.Exists(DirectoryName + "\\" + fileName + i.ToString() + ".xml"))
                        {
                            return DirectoryName + "\\" + fileName + i.ToString() + ".xml";
                        }
                    }
                }
                catch (Exception exception)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
                }
                return "";
            }
        }
        /// <summary>
        /// Builds a temporary SanadBusiness (IsTemp, SanadSt.Temp, type RecivePayment, Id 0, fresh
        /// Guid) carrying this header's date and description, and numbers it with NextIdAsync. It
        /// returns null on any error, so callers must check.
        /// </summary>
        public async Task<SanadBusiness> ToBusiness(string contextGuid)
        {
            try
            {
                SanadBusiness sanad = new SanadBusiness(contextGuid, 0)
                {
                    DateM = DateM,
                    Description = Description,
                    Guid = Guid.NewGuid(),
                    Id = 0,
                    Modified = DateTime.Now,
                    IsTemp = true,
                    ContextGuid = contextGuid,
                    SanadSt = SanadSt.Temp,
                    Status = true,
                    SanadType = SanadType.RecivePayment,
                };
                sanad.SanadNo = await SanadBusiness.NextIdAsync(contextGuid);
                if (List != null && List.Count > 0)
                    foreach (SanadDet det in List)
                    {
                        // Runs once for each entry in List, with the new sanad's Guid; a null or
                        // empty List skips these calls.
                        await sanad.AddToListSanadAsync(sanad.Guid, Document.SanadDet, EnSystem.Attendance);
                    }
                return sanad;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return null;
            }
        }

    }
}
