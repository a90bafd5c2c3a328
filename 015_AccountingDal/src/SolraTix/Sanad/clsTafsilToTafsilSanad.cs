using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace SolraTix.Sanad
{
    /// <summary>
    /// Builds a voucher that moves Price from one party to another: debited to the party whose
    /// columns start with DebitPrefix (e.g. Sandogh2TafsilGuid, Sandogh2MoeinGuid) and credited to
    /// the one of CreditPrefix. The shape of clsNaqdToBank, shared by the added builders whose
    /// tables name their parties otherwise.
    /// </summary>
    public abstract class clsTafsilToTafsilSanad : clsBaseSanad
    {
        protected override JallaLio.ContextHolder DatabaseContext { get; set; }
        protected override string ContextGuid { get; set; }
        protected override string TableName { get; set; }
        protected override string ProcedureName { get; set; }

        protected string CreditPrefix { get; set; }
        protected string DebitPrefix { get; set; }
        /// <summary>A missing credit party is looked up as Guid.Empty instead of failing the row.</summary>
        protected bool CreditOptional { get; set; }
        protected Document DocumentType { get; set; }
        /// <summary>Both lines take the row's Number as their Serial.</summary>
        protected bool WithSerial { get; set; }

        protected clsTafsilToTafsilSanad(string contextGuid, JallaLio.ContextHolder databaseContext, string tableName,
            string procedureName)
        {
            this.DatabaseContext = databaseContext;
            this.ContextGuid = contextGuid;
            this.TableName = tableName;
            this.ProcedureName = procedureName;
        }

        /// <summary>The lines' text before the record's description in brackets.</summary>
        protected abstract string RowDescription(string creditName, string debitName);

        /// <summary>
        /// Exceptions are logged and rethrown; no partial voucher is returned.
        /// </summary>
        protected override async Task<SanadBusiness> GenerateSanadAsync(string contextGuid, SqlDataReader dr)
        {
            SanadBusiness sanadBusiness = new SanadBusiness(contextGuid, 0);

            try
            {
                int refsanadno = 0;

                if (dr["SanadNo"] != DBNull.Value)
                    refsanadno = (int)dr["SanadNo"];

                // A voucher found by SanadNo is reused and marked Edited, so a repeated transfer
                // updates it rather than duplicating it.
                var oldSanad = await this.GetOldSanad(refsanadno);
                if (oldSanad != null)
                {
                    sanadBusiness = await SanadMapper.Instance.MapAsync(contextGuid, oldSanad,
                                                                        new SanadBusiness(contextGuid, oldSanad.SanadNo));
                    sanadBusiness.ChangeStatus = EntityChangeSt.Edited;
                }
                else
                {
                    if (dr["Guid"] != DBNull.Value)
                        sanadBusiness.Guid = (Guid)dr["Guid"];
                    else
                        sanadBusiness.Guid = Guid.NewGuid();

                    if (dr["Date"] != DBNull.Value)
                        sanadBusiness.DateM = (DateTime)dr["Date"];

                    if (dr["Description"] != DBNull.Value)
                        sanadBusiness.Description = dr["Description"].ToString();

                    sanadBusiness.IsTemp = false;
                    sanadBusiness.Modified = DateTime.Now;
                    sanadBusiness.SanadSt = SanadSt.Daemi;
                    sanadBusiness.Status = true;

                    if (dr["CashierGuid"] != DBNull.Value)
                        sanadBusiness.UserGuid = (Guid)dr["CashierGuid"];

                    sanadBusiness.SanadNo = refsanadno > 0 ? refsanadno : 0;
                }

                // A missing optional credit party is looked up as Guid.Empty; any other null party
                // guid makes its cast throw, and the catch logs it and rethrows.
                var (creditTafsil, creditMoeinGuid) = await GetPartyAsync(contextGuid, dr, CreditPrefix, CreditOptional);
                var (debitTafsil, debitMoeinGuid) = await GetPartyAsync(contextGuid, dr, DebitPrefix, false);

                string desc = RowDescription(creditTafsil?.Name, debitTafsil?.Name) + " (" + sanadBusiness.Description + ")";
                if (string.IsNullOrEmpty(sanadBusiness.Description))
                    sanadBusiness.Description = desc;

                // Debit and credit both carry the whole Price, so the voucher always balances.
                var price = (decimal)dr["Price"];
                await AddLineAsync(contextGuid, dr, sanadBusiness, desc, price, 0, debitMoeinGuid, debitTafsil?.Guid);
                await AddLineAsync(contextGuid, dr, sanadBusiness, desc, 0, price, creditMoeinGuid, creditTafsil?.Guid);
            }
            catch (Exception es)
            {
                Serilog.Log.Error(es, "");
                throw;
            }

            return sanadBusiness;
        }

        /// <summary>
        /// The party of the columns that start with prefix: its detail account, and its ledger
        /// account (the stored one, else the one of the detail account's group).
        /// </summary>
        private static async Task<(TafsilBusiness Tafsil, Guid MoeinGuid)> GetPartyAsync(string contextGuid, SqlDataReader dr,
            string prefix, bool optional)
        {
            Guid tafsilGuid = Guid.Empty;
            if (!optional || dr[prefix + "TafsilGuid"] != DBNull.Value)
                tafsilGuid = (Guid)dr[prefix + "TafsilGuid"];
            var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, tafsilGuid);

            Guid moeinGuid = Guid.Empty;
            if (dr[prefix + "MoeinGuid"] != DBNull.Value)
                moeinGuid = (Guid)dr[prefix + "MoeinGuid"];
            if (tafsil != null && moeinGuid == Guid.Empty)
            {
                var group = await tafsil.GetTafsilGroupAsync();
                moeinGuid = await group.GetMoeinGuidAsync();
            }
            return (tafsil, moeinGuid);
        }

        private async Task AddLineAsync(string contextGuid, SqlDataReader dr, SanadBusiness sanadBusiness, string desc,
            decimal debit, decimal credit, Guid moeinGuid, Guid? tafsilGuid)
        {
            Sanad_DetBusiness line = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, sanadBusiness.Guid, DocumentType, sanadBusiness.NextOrdinal())
            {
                Status = true,
                AsGuid = sanadBusiness.Guid,
                AsType = DocumentType,
                Guid = Guid.NewGuid(),
                Credit = credit,
                Debit = debit,
                RowDesc = desc,
                MasterGuid = sanadBusiness.Guid,
                Modified = sanadBusiness.DateM
            };
            if (WithSerial)
                line.Serial = dr["Number"].ToString();

            await line.SetMoeinGuidAsync(moeinGuid);
            await line.SetTafsilGuidAsync(tafsilGuid);
            await sanadBusiness.AddToListSanadAsync(line, EnSystem.Accounting);
        }
    }
}
