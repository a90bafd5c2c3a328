/*
 * Turns one pending row of the BankBardashteNaghd table, money moved from a bank to a Sandogh,
 * into a balanced two-line voucher for the base class to save. The bank side is credited and the
 * Sandogh side debited. Each side takes its moein from its own column or, when that is null, from
 * its tafsil's group. The header comes from an existing voucher with the same SanadNo when one
 * with lines exists, and otherwise from the row. Both lines share one serial, taken from the
 * Number column.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace SolraTix.Sanad
{
    public class clsBankToSandouq : clsBaseSanad
    {
        protected override string ContextGuid { get; set; }

        protected override JallaLio.ContextHolder DatabaseContext { get; set; }

        protected override string TableName { get; set; }

        protected override string ProcedureName { get; set; }

        public clsBankToSandouq(string contextGuid, JallaLio.ContextHolder databaseContext)
        {
            ContextGuid = contextGuid;
            DatabaseContext = databaseContext;
            // Read by the base class for its select query and display name. ProcedureName is run
            // with the old voucher Guid inside the save transaction.
            TableName = "BankBardashteNaghd";
            ProcedureName = "sp_RemoveVSanadDetail_in_Transfer_BankBardashtNaqd";
        }

        /// <summary>
        /// Failures are logged and rethrown, so no partly built voucher is returned, which matches
        /// the bank-to-bank transfer.
        /// </summary>
        protected override async Task<SanadBusiness> GenerateSanadAsync(string contextGuid, SqlDataReader dr)
        {
            // Replaced by a mapped copy marked edited when GetOldSanad finds a voucher with lines
            // for the row's number.
            SanadBusiness sanad = new SanadBusiness(contextGuid, 0);
            try
            {
                int sanadNo = 0;
                if (dr["SanadNo"] != System.DBNull.Value)
                {
                    sanadNo = (int)dr["SanadNo"];
                }
                SanadBusiness oldSanad = await GetOldSanad(sanadNo);
                if (oldSanad != null)
                {
                    // On this path the row's Guid, Date, Description and CashierGuid are not used.
                    sanad = await EntityCache.Mapping.BusinessMappers.Sanad.SanadMapper.Instance.MapAsync(contextGuid, oldSanad, new SanadBusiness(contextGuid, oldSanad.SanadNo));
                    sanad.ChangeStatus = EntityChangeSt.Edited;
                }
                else
                {
                    if (dr["Guid"] != System.DBNull.Value)
                    {
                        sanad.Guid = (System.Guid)dr["Guid"];
                    }
                    else
                    {
                        // A row with no Guid gets a new one, which becomes the MasterGuid and
                        // AsGuid of both lines.
                        sanad.Guid = System.Guid.NewGuid();
                    }

                    // A null Date leaves DateM at the constructor's value, and both lines copy it
                    // into Modified.
                    if (dr["Date"] != System.DBNull.Value)
                    {
                        sanad.DateM = (System.DateTime)dr["Date"];
                    }

                    if (dr["Description"] != System.DBNull.Value)
                    {
                        sanad.Description = dr["Description"].ToString();
                    }
                    sanad.IsTemp = false;
                    sanad.Modified = System.DateTime.Now;
                    sanad.SanadSt = SanadSt.Daemi;
                    sanad.Status = true;
                    if (dr["CashierGuid"] != System.DBNull.Value)
                    {
                        sanad.UserGuid = (System.Guid)dr["CashierGuid"];
                    }

                    // Any number not above zero is stored as 0; for example -1 becomes 0.
                    if (sanadNo > 0)
                    {
                        sanad.SanadNo = sanadNo;
                    }
                    else
                    {
                        sanad.SanadNo = 0;
                    }
                }

                //اعتبارکاربر
                TafsilBusiness creditTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Acc, (System.Guid)dr["BankTafsilGuid"]);
                // BankTafsilGuid is cast directly on the line above, so a null value throws. The
                // error is logged and rethrown, and the base class skips the row.
                System.Guid creditMoeinGuid = System.Guid.Empty;
                if (dr["BankMoeinGuid"] != System.DBNull.Value)
                {
                    creditMoeinGuid = (System.Guid)dr["BankMoeinGuid"];
                }
                //اگر معین تهی بود معین گروه تفصیل را بر می گردانیم
                if (creditTafsil != null && creditMoeinGuid == System.Guid.Empty)
                {
                    var tafsilgroup = await creditTafsil.GetTafsilGroupAsync();
                    creditMoeinGuid = await tafsilgroup.GetMoeinGuidAsync();
                }

                // Same lookup for the Sandogh side, which is debited; a null SandoghTafsilGuid
                // throws the same way.
                TafsilBusiness debitTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Acc, (System.Guid)dr["SandoghTafsilGuid"]);
                System.Guid debitMoeinGuid = System.Guid.Empty;
                if (dr["SandoghMoeinGuid"] != System.DBNull.Value) { debitMoeinGuid = (System.Guid)dr["SandoghMoeinGuid"]; }
                if (debitTafsil != null && debitMoeinGuid == System.Guid.Empty)
                {
                    var tafsilgroup = await debitTafsil.GetTafsilGroupAsync();
                    debitMoeinGuid = await tafsilgroup.GetMoeinGuidAsync();
                }

                // Built from the current description before that description is set, so an empty
                // description ends up as this text with empty parentheses. A missing tafsil
                // contributes no name.
                string desc = "برداشت وجه نقد از " + creditTafsil?.Name + " به " + debitTafsil?.Name + " (" + sanad.Description + ")";
                if (string.IsNullOrEmpty(sanad.Description))
                {
                    sanad.Description = desc;
                }
                // With Price 1200, this line gets Debit 1200 and the credit line Credit 1200, so
                // the two lines cancel out. A null Price throws at the cast.
                Sanad_DetBusiness debitDet = new Sanad_DetBusiness(contextGuid, PacketParser.Entities.EnSystem.Acc, sanad.Guid, Document.BankBardashteNaghd, sanad.NextOrdinal())
                {
                    Status = true,
                    AsGuid = sanad.Guid,
                    AsType = Document.BankBardashteNaghd,
                    Guid = System.Guid.NewGuid(),
                    Credit = 0,
                    Debit = (decimal)dr["Price"],
                    RowDesc = desc,
                    MasterGuid = sanad.Guid,
                    Modified = sanad.DateM,
                    Serial = dr["Number"].ToString()
                };
                await debitDet.SetMoeinGuidAsync(debitMoeinGuid);
                await debitDet.SetTafsilGuidAsync(debitTafsil?.Guid);
                await sanad.AddToListSanadAsync(debitDet, EnSystem.Acc);

                // Serial uses the same Number column as the debit line, and a DBNull there gives
                // an empty string for both.
                Sanad_DetBusiness creditDet = new Sanad_DetBusiness(contextGuid, PacketParser.Entities.EnSystem.Acc, sanad.Guid, Document.BankBardashteNaghd, sanad.NextOrdinal())
                {
                    Status = true,
                    AsGuid = sanad.Guid,
                    AsType = Document.BankBardashteNaghd,
                    Guid = System.Guid.NewGuid(),
                    Credit = (decimal)dr["Price"],
                    Debit = 0,
                    RowDesc = desc,
                    MasterGuid = sanad.Guid,
                    Modified = sanad.DateM,
                    Serial = dr["Number"].ToString()
                };
                await creditDet.SetMoeinGuidAsync(creditMoeinGuid);
                await creditDet.SetTafsilGuidAsync(creditTafsil?.Guid);
                await sanad.AddToListSanadAsync(creditDet, EnSystem.Acc);
            }
            catch(System.Exception ex) { Log.Error(ex, ""); throw; }
            return sanad;
        }
    }
}
