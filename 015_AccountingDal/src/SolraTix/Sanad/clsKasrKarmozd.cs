/*
 * Turns one data-reader row into a two-row SanadBusiness for the base class clsBaseSanad, whose
 * overridden properties the constructor fills with the context, the table name and the procedure
 * name. GenerateSanadAsync first looks for an existing voucher by the row's SanadNo through
 * GetOldSanad. If one is found, it reloads it through SanadMapper and marks it Edited; if not, it
 * builds a new one from the row's Guid, Date, Description and CashierGuid. It then finds a credit
 * account from the Bank columns and a debit account from the Debit columns, and appends one debit
 * row and one credit row, each carrying Price.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace SolraTix.Sanad
{
    public class clsKasrKarmozd : clsBaseSanad
    {
        protected override string ContextGuid { get; set; }
        protected override string TableName{ get; set; }

        protected override string ProcedureName{ get; set; }

        protected override JallaLio.ContextHolder DatabaseContext { get; set; }

        /// <summary>
        /// Only stores the arguments and fixes the two names; no database work happens until the
        /// base class calls GenerateSanadAsync.
        /// </summary>
        public clsKasrKarmozd(string contextGuid, JallaLio.ContextHolder databaseContext)
        {
            this.ContextGuid = contextGuid;
            this.DatabaseContext = databaseContext;
            this.TableName = "BankKasreKarmozd";

            this.ProcedureName = "sp_RemoveVSanadDetail_in_Transfer_BankKasrKarmozd";
        }

        /// <summary>
        /// Any exception is logged and passed on to the caller, so no partly built voucher is
        /// returned.
        /// </summary>
        protected override async Task<SanadBusiness> GenerateSanadAsync(string contextGuid, SqlDataReader dr)
        {
            // Starts as a blank voucher with SanadNo 0; the else branch fills this instance, while
            // the reload branch replaces it entirely.
            SanadBusiness sanadBusiness = new SanadBusiness(contextGuid, 0);

            try
            {
                // A DBNull SanadNo leaves 0, and that 0 is still passed to GetOldSanad.
                int refsanadno = 0;

                if (dr["SanadNo"] != DBNull.Value)
                    refsanadno = (int)dr["SanadNo"];

                var oldSanad = await this.GetOldSanad(refsanadno);
                if (oldSanad != null)
                {
                    // The old record is mapped onto a fresh instance carrying its own SanadNo, so
                    // the row's Guid, Date, Description and CashierGuid are not applied in this
                    // branch; the old values stay.
                    sanadBusiness = await SanadMapper.Instance.MapAsync(contextGuid, oldSanad,
                                                                        new SanadBusiness(contextGuid, oldSanad.SanadNo));
                    sanadBusiness.ChangeStatus = EntityChangeSt.Edited;
                }
                else
                {
                    // This Guid becomes MasterGuid and AsGuid of both rows below, so a new Guid is
                    // made when the column is DBNull.
                    if (dr["Guid"] != DBNull.Value)
                        sanadBusiness.Guid = (Guid)dr["Guid"];
                    else
                        sanadBusiness.Guid = Guid.NewGuid();
                    
                    // A DBNull Date leaves DateM at its default, and that value is later copied
                    // into Modified on both rows.
                    if (dr["Date"] != DBNull.Value)
                        sanadBusiness.DateM = (DateTime)dr["Date"];
                    
                    if (dr["Description"] != DBNull.Value)
                        sanadBusiness.Description = dr["Description"].ToString();
                    
                    sanadBusiness.IsTemp = false;
                    sanadBusiness.Modified = DateTime.Now;
                    sanadBusiness.SanadSt = SanadSt.Edited;
                    sanadBusiness.Status = true;
                    
                    if (dr["CashierGuid"] != DBNull.Value)
                        sanadBusiness.UserGuid = (Guid)dr["CashierGuid"];
                    
                    // Only positive numbers are kept; for example -5 or 0 both give SanadNo 0.
                    if (refsanadno > 0)
                        sanadBusiness.SanadNo = refsanadno;
                    else
                        sanadBusiness.SanadNo = 0;
                }


                // A null BankTafsilGuid makes this cast throw, which the catch below logs
                // and passes on.
                var creditTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, (Guid)dr["BankTafsilGuid"]);

                // The row's BankMoeinGuid wins; only when it is DBNull and the Tafsil was found is
                // the Moein taken from the Tafsil's group, otherwise it stays Guid.Empty.
                Guid creditMoeinGuid = Guid.Empty;
                if (dr["BankMoeinGuid"] != DBNull.Value)
                    creditMoeinGuid = (Guid)dr["BankMoeinGuid"];
                if (creditTafsil != null && creditMoeinGuid == Guid.Empty)
                {
                    var c = await creditTafsil.GetTafsilGroupAsync();
                    creditMoeinGuid = await c.GetMoeinGuidAsync();
                }

                // A DBNull DebitTafsilGuid is looked up as Guid.Empty; what GetAsync returns for
                // that is not decided here.
                Guid debitTafsilGuid = Guid.Empty;
                if (dr["DebitTafsilGuid"] != DBNull.Value)
                    debitTafsilGuid = (Guid)dr["DebitTafsilGuid"];

                var debitTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, debitTafsilGuid);

                // Same fallback as the credit side: the column first, then the debit Tafsil's
                // group, else Guid.Empty.
                Guid debitMoeinGuid = Guid.Empty;
                if (dr["DebitMoeinGuid"] != DBNull.Value)
                    debitMoeinGuid = (Guid)dr["DebitMoeinGuid"];
                if (debitTafsil != null && debitMoeinGuid == Guid.Empty)
                {
                    var b = await debitTafsil.GetTafsilGroupAsync();
                    debitMoeinGuid = await b.GetMoeinGuidAsync();
                }

                // desc is built before the fallback below, so it embeds the voucher's current
                // description; with an empty description and Tafsil name "X" it ends in "X ()",
                // and that text then also becomes the description. A null Tafsil adds an empty
                // name.
                string desc = $"کسر کارمزد از " + creditTafsil?.Name + " (" + sanadBusiness.Description + ")";
                if (string.IsNullOrEmpty(sanadBusiness.Description))
                    sanadBusiness.Description = desc;
                

                // NextOrdinal is called once per row, debit first and credit second. Price is
                // unboxed straight to decimal, so a DBNull or non-decimal Price throws; a DBNull
                // Number gives an empty Serial.
                Sanad_DetBusiness debit = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, sanadBusiness.Guid, Document.BankTransfer, sanadBusiness.NextOrdinal())
                {
                    Status = true,
                    AsGuid = sanadBusiness.Guid,
                    AsType = Document.BankTransfer,
                    Guid = Guid.NewGuid(),
                    Credit = 0,
                    Debit = (decimal)dr["Price"],
                    RowDesc = desc,
                    MasterGuid = sanadBusiness.Guid,

                    Modified = sanadBusiness.DateM,
                    Serial = dr["Number"].ToString()
                };

                // A null debitTafsil passes a null Tafsil Guid to the row.
                await debit.SetMoeinGuidAsync(debitMoeinGuid);
                await debit.SetTafsilGuidAsync(debitTafsil?.Guid);
                await sanadBusiness.AddToListSanadAsync(debit, EnSystem.Accounting);

                // Mirrors the debit row with the amounts swapped, so the voucher's debit and
                // credit totals are both Price.
                Sanad_DetBusiness credit = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, sanadBusiness.Guid, Document.BankTransfer, sanadBusiness.NextOrdinal())
                {
                    Status = true,
                    AsGuid = sanadBusiness.Guid,
                    AsType = Document.BankTransfer,
                    Guid = Guid.NewGuid(),
                    Credit = (decimal)dr["Price"],
                    Debit = 0,
                    RowDesc = desc,
                    MasterGuid = sanadBusiness.Guid,

                    Modified = sanadBusiness.DateM,
                    Serial = dr["Number"].ToString()
                };

                await credit.SetMoeinGuidAsync(creditMoeinGuid);
                await credit.SetTafsilGuidAsync(creditTafsil?.Guid);
                await sanadBusiness.AddToListSanadAsync(credit, EnSystem.Accounting);
            }
            catch (Exception es)
            {
                // Logs with an empty message; the bare throw keeps the original stack trace.
                Serilog.Log.Error(es, "");
                throw;
            }

            // Reached only when every step above succeeded.
            return sanadBusiness;
        }

    }
}
