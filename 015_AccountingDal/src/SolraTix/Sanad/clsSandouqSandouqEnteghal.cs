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
    /// Builds a voucher for cash moved between two cash boxes: Price is debited to the second box
    /// and credited to the first, as clsBankBankEnteghal does for two banks.
    /// </summary>
    public class clsSandouqSandouqEnteghal : clsBaseSanad
    {
        protected override JallaLio.ContextHolder DatabaseContext { get; set; }
        protected override string ContextGuid { get; set; }
        protected override string TableName { get; set; }
        protected override string ProcedureName { get; set; }

        public clsSandouqSandouqEnteghal(string contextGuid, JallaLio.ContextHolder databaseContext)
        {
            this.DatabaseContext = databaseContext;
            this.ContextGuid = contextGuid;
            this.TableName = "SandoghSandoghEnteghal";

            this.ProcedureName = "sp_RemoveVSanadDetail_in_Transfer_SandoghEnteghal";
        }

        /// <summary>
        /// Exceptions are logged and swallowed; the returned voucher may be partial or have no
        /// lines.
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

                // A null Sandogh1TafsilGuid or Sandogh2TafsilGuid makes these casts throw; the
                // catch logs it and the voucher comes back without lines.
                var creditTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, (Guid)dr["Sandogh1TafsilGuid"]);

                Guid creditMoeinGuid = Guid.Empty;
                if (dr["Sandogh1MoeinGuid"] != DBNull.Value)
                    creditMoeinGuid = (Guid)dr["Sandogh1MoeinGuid"];
                if (creditTafsil != null && creditMoeinGuid == Guid.Empty)
                {
                    var c = await creditTafsil.GetTafsilGroupAsync();
                    creditMoeinGuid = await c.GetMoeinGuidAsync();
                }

                var debitTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, (Guid)dr["Sandogh2TafsilGuid"]);

                Guid debitMoeinGuid = Guid.Empty;
                if (dr["Sandogh2MoeinGuid"] != DBNull.Value)
                    debitMoeinGuid = (Guid)dr["Sandogh2MoeinGuid"];
                if (debitTafsil != null && debitMoeinGuid == Guid.Empty)
                {
                    var b = await debitTafsil.GetTafsilGroupAsync();
                    debitMoeinGuid = await b.GetMoeinGuidAsync();
                }

                string desc = "انتقال وجه از " + creditTafsil?.Name + " به " + debitTafsil?.Name + " (" + sanadBusiness.Description + ")";
                if (string.IsNullOrEmpty(sanadBusiness.Description))
                    sanadBusiness.Description = desc;

                // Debit and credit both carry the whole Price, so the voucher always balances.
                Sanad_DetBusiness debit = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, sanadBusiness.Guid, Document.BankBardashteNaghd, sanadBusiness.NextOrdinal())
                {
                    Status = true,
                    AsGuid = sanadBusiness.Guid,
                    AsType = Document.BankBardashteNaghd,
                    Guid = Guid.NewGuid(),
                    Credit = 0,
                    Debit = (decimal)dr["Price"],
                    RowDesc = desc,
                    MasterGuid = sanadBusiness.Guid,
                    Modified = sanadBusiness.DateM
                };

                await debit.SetMoeinGuidAsync(debitMoeinGuid);
                await debit.SetTafsilGuidAsync(debitTafsil?.Guid);
                await sanadBusiness.AddToListSanadAsync(debit, EnSystem.Accounting);

                Sanad_DetBusiness credit = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, sanadBusiness.Guid, Document.BankBardashteNaghd, sanadBusiness.NextOrdinal())
                {
                    Status = true,
                    AsGuid = sanadBusiness.Guid,
                    AsType = Document.BankBardashteNaghd,
                    Guid = Guid.NewGuid(),
                    Credit = (decimal)dr["Price"],
                    Debit = 0,
                    RowDesc = desc,
                    MasterGuid = sanadBusiness.Guid,
                    Modified = sanadBusiness.DateM
                };

                await credit.SetMoeinGuidAsync(creditMoeinGuid);
                await credit.SetTafsilGuidAsync(creditTafsil?.Guid);
                await sanadBusiness.AddToListSanadAsync(credit, EnSystem.Accounting);
            }
            catch (Exception es)
            {
                Serilog.Log.Error(es, "");
            }

            return sanadBusiness;
        }
    }
}
