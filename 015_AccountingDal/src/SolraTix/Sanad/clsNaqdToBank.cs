/*
 * Builds a two-row SanadBusiness from one data-reader row for clsBaseSanad, with the constructor
 * setting the context, table name and procedure name that the base class declares.
 * GenerateSanadAsync either reloads the voucher found by the row's SanadNo through GetOldSanad and
 * SanadMapper, marking it Edited, or fills a new one from the row's own columns. The credit
 * account comes from the Sandogh columns and the debit account from the Bank columns. A Moein
 * missing from the row is taken from the Tafsil's group. One debit row and one credit row of the
 * same Price are then appended.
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
    public class clsNaqdToBank : clsBaseSanad
    {
        protected override JallaLio.ContextHolder DatabaseContext { get; set; }
        protected override string ContextGuid { get; set; }
        protected override string TableName { get; set; }
        protected override string ProcedureName { get; set; }

        /// <summary>
        /// Stores the context and fixes the table and procedure names; nothing is read until
        /// GenerateSanadAsync runs.
        /// </summary>
        public clsNaqdToBank(string contextGuid, JallaLio.ContextHolder databaseContext)
        {
            this.DatabaseContext = databaseContext;
            this.ContextGuid = contextGuid;
            this.TableName = "BankVarizeNaghd";

            this.ProcedureName = "sp_RemoveVSanadDetail_in_Transfer_BankVarizNaqd";
        }

        /// <summary>
        /// Exceptions are logged and rethrown; no partial voucher is returned.
        /// </summary>
        protected override async Task<SanadBusiness> GenerateSanadAsync(string contextGuid, SqlDataReader dr)
        {
            // Blank voucher with SanadNo 0; it is filled in by the else branch or replaced by the
            // reload branch.
            SanadBusiness sanadBusiness = new SanadBusiness(contextGuid, 0);

            try
            {
                // Stays 0 when SanadNo is DBNull; GetOldSanad is called with it either way.
                int refsanadno = 0;

                if (dr["SanadNo"] != DBNull.Value)
                    refsanadno = (int)dr["SanadNo"];

                var oldSanad = await this.GetOldSanad(refsanadno);
                if (oldSanad != null)
                {
                    // The reloaded voucher keeps its stored Guid, date, description and user; the
                    // row's values for these are ignored here.
                    sanadBusiness = await SanadMapper.Instance.MapAsync(contextGuid, oldSanad,
                                                                        new SanadBusiness(contextGuid, oldSanad.SanadNo));
                    sanadBusiness.ChangeStatus = EntityChangeSt.Edited;
                }
                else
                {
                    // The chosen Guid is reused as MasterGuid and AsGuid of both rows, so it must
                    // be set before they are built.
                    if (dr["Guid"] != DBNull.Value)
                        sanadBusiness.Guid = (Guid)dr["Guid"];
                    else
                        sanadBusiness.Guid = Guid.NewGuid();

                    // Left at its default on DBNull; both rows copy DateM into Modified.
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

                    // Zero or negative numbers fall back to 0, for example -3 gives 0.
                    if (refsanadno > 0)
                        sanadBusiness.SanadNo = refsanadno;
                    else
                        sanadBusiness.SanadNo = 0;
                }


                // A null SandoghTafsilGuid or BankTafsilGuid makes these casts throw; the catch
                // logs it and rethrows.
                var creditTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, (Guid)dr["SandoghTafsilGuid"]);

                // The SandoghMoeinGuid column takes priority; only if it is DBNull and the Tafsil
                // exists is the group's Moein used, otherwise Guid.Empty is kept.
                Guid creditMoeinGuid = Guid.Empty;
                if (dr["SandoghMoeinGuid"] != DBNull.Value)
                    creditMoeinGuid = (Guid)dr["SandoghMoeinGuid"];
                if (creditTafsil != null && creditMoeinGuid == Guid.Empty)
                {
                    var c = await creditTafsil.GetTafsilGroupAsync();
                    creditMoeinGuid = await c.GetMoeinGuidAsync();
                }

                var debitTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, (Guid)dr["BankTafsilGuid"]);

                // Same rule for the debit side, using BankMoeinGuid, then the bank Tafsil's group.
                Guid debitMoeinGuid = Guid.Empty;
                if (dr["BankMoeinGuid"] != DBNull.Value)
                    debitMoeinGuid = (Guid)dr["BankMoeinGuid"];
                if (debitTafsil != null && debitMoeinGuid == Guid.Empty)
                {
                    var b = await debitTafsil.GetTafsilGroupAsync();
                    debitMoeinGuid = await b.GetMoeinGuidAsync();
                }

                // Both Tafsil names go into the text, and a missing Tafsil contributes an empty
                // name. Built before the fallback, so an empty description yields text ending in "
                // ()", which then becomes the description.
                string desc = $"واریز وجه نقد از " + creditTafsil?.Name + " به " + debitTafsil?.Name + " (" + sanadBusiness.Description + ")";
                if (string.IsNullOrEmpty(sanadBusiness.Description))
                    sanadBusiness.Description = desc;

                // Debit row gets the first NextOrdinal call; a DBNull Price fails the decimal
                // unbox and ends in the catch.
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

                // Moein and Tafsil are set before the row is added to the voucher; a null
                // debitTafsil gives a null Tafsil Guid.
                await debit.SetMoeinGuidAsync(debitMoeinGuid);
                await debit.SetTafsilGuidAsync(debitTafsil?.Guid);
                await sanadBusiness.AddToListSanadAsync(debit, EnSystem.Accounting);

                // Same shape as the debit row with Credit and Debit swapped, keeping the two sides
                // equal at Price.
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
                // Logged with an empty message, then rethrown unchanged so the caller sees the
                // original exception.
                Serilog.Log.Error(es, "");
                throw;
            }

            // Only a voucher built without any exception is returned.
            return sanadBusiness;
        }

    }
}
