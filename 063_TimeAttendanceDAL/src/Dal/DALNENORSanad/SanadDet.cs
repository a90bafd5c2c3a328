/*
 * Holds one row of a file-based sanad and converts it to and from a tab-separated line, and into a
 * Sanad_DetBusiness. FromString and ToString share one field order: CodeMoein, CodeTafsil, Debit,
 * Credit, Description. Sanad.Save writes that layout and Sanad.Load reads it.
 */
namespace TimeAttendanceDAL.Dal.DALNENORSanad
{
    using System;
    using System.Linq;
    using EntityCache.Business;
    using EntityCache.Business.Accounting;
    using PacketParser;
    using PacketParser.Entities;
    using SmartAssembly.Attributes;

    [DoNotPruneType]
    [Serializable]
    public class SanadDet
    {
        public long CodeMoein { get; set; }
        public long CodeTafsil { get; set; }
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        public string Description { get; set; } = "";

        /// <summary>
        /// Returns null unless the line splits into exactly five fields, so a Description
        /// containing a tab makes the row unreadable. A parse failure is logged and also gives
        /// null. The codes parse with long.Parse under the current culture.
        /// </summary>
        public static SanadDet FromString(string val)
        {
            try
            {
                var res = val.Split('\t').ToList();
                if (res.Count != 5)
                    return null;
                SanadDet x = new SanadDet()
                { CodeMoein = long.Parse(res[0]), CodeTafsil = long.Parse(res[1]), Debit = Utilities.ParseToDecimal(res[2]), Credit = Utilities.ParseToDecimal(res[3]), Description = res[4] };
                return x;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return null;
            }
        }
        public override string ToString()
        {
            try
            {
                // Debit and Credit are formatted with the current culture, so their decimal
                // separator follows the machine's settings.
                string ret = CodeMoein.ToString() + "\t" + CodeTafsil.ToString() + "\t" + Debit.ToString() + "\t" + Credit.ToString() + "\t" + Description;
                return ret;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return "";
            }
        }

        /// <summary>
        /// Links the detail to parent twice, through the constructor argument and through
        /// MasterGuid. There is no try here, so a null parent or any failure throws to the caller,
        /// unlike the other methods.
        /// </summary>
        public Sanad_DetBusiness ToBusiness(string contextGuid, SanadBusiness parent)
        {
            Sanad_DetBusiness sanad = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, parent.Guid, Document.SanadDet, 1)
            {
                RowDesc = Description,
                Guid = Guid.NewGuid(),
                CodeMoeinForUi = CodeMoein.ToString(),
                CodeTafsilForUi = CodeTafsil.ToString(),
            };
            ((BaseKhazaneDetail)sanad).ContextGuid = contextGuid;
            sanad.Credit = Credit;
            sanad.Debit = Debit;
            sanad.Modified = DateTime.Now;
            sanad.Status = true;
            sanad.DecimalGuid = null;
            sanad.MasterGuid = parent.Guid;
            return sanad;
        }
    }




}
