/*
 * Turns one pending row of the BankBankEnteghal table into a balanced two-line voucher
 * (SanadBusiness) for a transfer between two banks, for the base class to save. Bank1 is the
 * credited side and Bank2 the debited side. Each side takes its moein from its own column or, when
 * that is null, from its tafsil's group. If a voucher with the row's SanadNo already exists and
 * has lines, a mapped copy of it is marked edited and reused as the header.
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
    public class clsBankBankEnteghal : clsBaseSanad
    {
        protected override string ContextGuid { get; set; }

        protected override string TableName { get; set; }

        protected override string ProcedureName { get; set; }

        protected override JallaLio.ContextHolder DatabaseContext { get; set; }

        public clsBankBankEnteghal(string contextGuid, JallaLio.ContextHolder databaseContext)
        {
            ContextGuid = contextGuid;
            DatabaseContext = databaseContext;
            // The base class reads TableName for its select query and display name, and runs
            // ProcedureName after each voucher is saved.
            TableName = "BankBankEnteghal";
            ProcedureName = "sp_RemoveVSanadDetail_in_Transfer_BankEnteghal";
        }

        /// <summary>
        /// Errors are logged and rethrown, so a voucher that is only partly built is never
        /// returned to the caller.
        /// </summary>
        protected override async Task<SanadBusiness> GenerateSanadAsync(string contextGuid, SqlDataReader dr)
        {
            // Starts as an unnumbered voucher and is replaced by the mapped copy when an old
            // voucher is found.
            SanadBusiness sanad = new SanadBusiness(contextGuid, 0);
            try
            {
                int sanadNo = 0;
                // A null SanadNo leaves 0, which is still passed to GetOldSanad; only a voucher
                // with at least one line comes back from it.
                if (dr["SanadNo"] != System.DBNull.Value)
                {
                    sanadNo = (int)dr["SanadNo"];
                }
                SanadBusiness oldSanad = await GetOldSanad(sanadNo);
                if (oldSanad != null)
                {
                    // On this path the header comes from the mapped copy, so the row's Guid, Date,
                    // Description and CashierGuid are not used.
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
                        // A row with no Guid gets a fresh one, so both lines below always have a
                        // MasterGuid and AsGuid to point to.
                        sanad.Guid = System.Guid.NewGuid();
                    }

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

                    // Any number not above zero is stored as 0; for example SanadNo -3 gives 0
                    // here.
                    if (sanadNo > 0)
                    {
                        sanad.SanadNo = sanadNo;
                    }
                    else
                    {
                        sanad.SanadNo = 0;
                    }

                    if (dr["CashierGuid"] != System.DBNull.Value)
                    {
                        sanad.UserGuid = (System.Guid)dr["CashierGuid"];
                    }
                }

                System.Guid creditMoeinGuid = System.Guid.Empty;
                System.Guid debitMoeinGuid = System.Guid.Empty;

                //اعتبارکاربر
                TafsilBusiness creditTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Acc, (System.Guid)dr["Bank1TafsilGuid"]);
                // The tafsil lookup above casts the column directly, so a DBNull Bank1TafsilGuid
                // throws, which the catch logs and passes on.
                if(dr["Bank1MoeinGuid"] != System.DBNull.Value)
                {
                    creditMoeinGuid = (System.Guid)dr["Bank1MoeinGuid"];
                }
                //اگر معین تهی بود معین گروه تفصیل را بر می گردانیم
                if (creditTafsil != null && creditMoeinGuid == System.Guid.Empty)
                {
                    var tafsilgroup = await creditTafsil.GetTafsilGroupAsync();
                    creditMoeinGuid = await tafsilgroup.GetMoeinGuidAsync();
                }

                TafsilBusiness debitTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Acc, (System.Guid)dr["Bank2TafsilGuid"]);
                // Same lookup for the debited bank; a null Bank2TafsilGuid also throws at the
                // cast.
                if(dr["Bank2MoeinGuid"] != System.DBNull.Value) { debitMoeinGuid = (System.Guid)dr["Bank2MoeinGuid"]; }
                if (debitTafsil != null && debitMoeinGuid == System.Guid.Empty)
                {
                    var tafsilgroup = await debitTafsil.GetTafsilGroupAsync();
                    debitMoeinGuid = await tafsilgroup.GetMoeinGuidAsync();
                }

                // The text is built before Description is filled in, so when the row has no
                // description the voucher's description ends with empty parentheses. A null tafsil
                // adds no name between the words.
                string desc = "انتقال وجه از " + creditTafsil?.Name + " به " + debitTafsil?.Name + " (" + sanad.Description + ")";
                if (string.IsNullOrEmpty(sanad.Description))
                {
                    sanad.Description = desc;
                }
                // With Price 500, this line gets Debit 500 and the credit line Credit 500, so the
                // voucher balances. A null Price throws at the cast. Its serial comes from
                // Number2. It is added to the voucher before the credit line asks for its ordinal.
                Sanad_DetBusiness debitDet = new Sanad_DetBusiness(contextGuid, EnSystem.Acc, sanad.Guid, Document.BankBardashteNaghd, sanad.NextOrdinal())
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
                    Serial = dr["Number2"].ToString()
                };
                await debitDet.SetMoeinGuidAsync(debitMoeinGuid);
                await debitDet.SetTafsilGuidAsync(debitTafsil?.Guid);
                await sanad.AddToListSanadAsync(debitDet, EnSystem.Acc);

                // Credit side for Bank1, with the same amount and text. Its serial comes from
                // Number1, and a DBNull there becomes an empty string through ToString.
                Sanad_DetBusiness creditDet = new Sanad_DetBusiness(contextGuid, EnSystem.Acc, sanad.Guid, Document.BankBardashteNaghd, sanad.NextOrdinal())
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
                    Serial = dr["Number1"].ToString()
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
