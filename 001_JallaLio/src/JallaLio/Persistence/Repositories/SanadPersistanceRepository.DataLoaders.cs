using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
        public override async Task<ReturnedSaveFuncInfo> RemoveDuplicateSanadNoAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext context = null;
            try
            {
                // This deletes every voucher header that has no detail row in Acc_ViewSanadDetail,
                // found by the left join with a null Guid. Type 8 vouchers are kept even when they
                // have no details.
                string query = @"delete Acc_Sanad from Acc_Sanad left outer join Acc_ViewSanadDetail
on Acc_ViewSanadDetail.SanadNo=Acc_Sanad.SanadNo where Acc_ViewSanadDetail.Guid is null and Acc_Sanad.SanadType<>8";
                // A timeout of 60000 is passed because this delete runs across the whole voucher
                // table.
                context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync(query, null, tranName, token, "", CommandType.Text).ConfigureAwait(false));
                // The cache transaction step is skipped when the delete failed, so it runs only
                // after the database call succeeded.
                if (res.HasError) return res;
                // The error state is passed on to TransactionDestiny, which is then called with no
                // error, since any error has already returned above.
                res.AddReturnedValue(await EntityCache.ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && context != null)
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        public override async Task<int> UpdateVSanadDetailAsync(short mode, Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh,
            Guid cashierGuid, CancellationToken token, string tranName)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>
                 {
                     new SqlParameter("@Mode",mode),
                     new SqlParameter("@AsGuid",asGuid),
                     new SqlParameter("@SanadNo",sanadNo),
                     new SqlParameter("@OldSanadNo",oldSanadNo),
                     new SqlParameter("@OldDateSh",oldDateSh),
                     new SqlParameter("@CashierGuid",cashierGuid)
                 };

                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // UpdateVSanadDetail is run with the six parameters above. Mode, the old voucher
                // number and the old Shamsi date are passed through unchanged.
                return Convert.ToInt32((await context.ExecuteNoneQueryAsync("UpdateVSanadDetail", parameters, tranName, token)).value ?? 0);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        private SanadReportBusiness LoadSanadReportBusiness(DbDataReader dr, CancellationToken token)
        {
            SanadReportBusiness row = new SanadReportBusiness(ContextGuid);
            try
            {
                if (dr["SANADNO"] != DBNull.Value)
                    row.SanadNo = (Int32)dr["SANADNO"];
                if (dr["SANADST"] != DBNull.Value)
                    row.SanadSt = (SanadSt)((Int16)dr["SANADST"]);
                if (dr["SANADID"] != DBNull.Value)
                    row.SanadId = (Int32)dr["SANADID"];
                if (dr["SANADTYPE"] != DBNull.Value)
                {
                    switch ((Int16)dr["SANADTYPE"])
                    {
                        case (short)SanadType.Movaghat: row.SanadType = SanadType.Movaghat; break;
                        case (short)SanadType.Pettycash: row.SanadType = SanadType.Pettycash; break;
                        case (short)SanadType.Checkpayable: row.SanadType = SanadType.Checkpayable; break;
                        case (short)SanadType.Checkreceivable: row.SanadType = SanadType.Checkreceivable; break;
                        case (short)SanadType.Updateinvoice: row.SanadType = SanadType.Updateinvoice; break;
                        case (short)SanadType.CostAndBenefit: row.SanadType = SanadType.CostAndBenefit; break;
                        case (short)SanadType.Eftetahiye: row.SanadType = SanadType.Eftetahiye; break;
                        // Any type code not listed here, and a null type, are read as Movaghat. A
                        // voucher is never left with an unmapped type.
                        default: row.SanadType = SanadType.Movaghat; break;
                    }
                }
                else
                    row.SanadType = SanadType.Movaghat;
                if (dr["DATEM"] != DBNull.Value)
                    row.DateM = (DateTime)dr["DATEM"];
                if (dr["DESCRIPTION"] != DBNull.Value)
                    row.Description = dr["DESCRIPTION"].ToString();
                if (dr["CashierGuid"] != DBNull.Value)
                    row.UserGuid = (Guid)dr["CashierGuid"];
                if (dr["SUM"] != DBNull.Value)
                    row.Sum = (decimal)dr["SUM"];
                if (dr["DateSH"] != DBNull.Value)
                    row.DateSh = dr["DateSH"].ToString();
                // If the row has no Shamsi date, or only whitespace, it is worked out from the
                // Miladi date. This assumes DateSh starts out non-null, since Trim is called on
                // it.
                if (string.IsNullOrEmpty(row.DateSh.Trim()))
                    row.DateSh = PacketParser.Calendar.MiladiToCalture(row.DateM);
                row.IsChecked = false;
                if (dr["Mode"] != DBNull.Value)
                    row.Mode = (SanadMode)(short)((int)dr["Mode"]);
                if (dr["StatusId"] != DBNull.Value)
                    row.StatusId = (short)dr["StatusId"];
                if (dr["UserName"] != DBNull.Value)
                    row.UserName = dr["UserName"].ToString();
                if (dr["ServerStatus"] != DBNull.Value)
                {
                    row.ServerStatus = (ServerStatusForClient)((short)dr["ServerStatus"]);
                }
                if (dr["DeliveryShortMessage"] != DBNull.Value)
                    row.DeliveryShortMessage = dr["DeliveryShortMessage"].ToString();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Driver errors whose message text shows a cancel or a closed connection are
                // turned into OperationCanceledException. Callers then treat them as a cancel and
                // they are not logged. The same check is repeated in every loader below.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return row;
        }
        private SanadDetRoznameKolBusiness LoadDataRoznameKol(string contextGuid, DbDataReader dr, bool isLoadSanadType)
        {
            SanadDetRoznameKolBusiness row = new SanadDetRoznameKolBusiness(contextGuid);
            try
            {
                if (dr["KolName"] != DBNull.Value)
                    row.KolName = dr["KolName"].ToString();
                if (dr["CodeKol"] != DBNull.Value)
                    row.CodeKol = Utilities.ParseToLong(dr["CodeKol"].ToString(), 0);
                if (dr["Debit"] != DBNull.Value)
                    row.Debit = (decimal)dr["Debit"];
                if (dr["Credit"] != DBNull.Value)
                    row.Credit = (decimal)dr["Credit"];
                if (dr["DateM"] != DBNull.Value)
                    row.DateM = (DateTime)dr["DateM"];
                if (isLoadSanadType)
                {
                    if (dr["SanadType"] != DBNull.Value)
                        row.SanadType = (SanadType)(short)((int)dr["SanadType"]);
                }

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return row;
        }

        private MoeinTafsilReportModel LoadDataMoeinTafsilReport(DbDataReader dr)
        {
            MoeinTafsilReportModel row = new MoeinTafsilReportModel();
            try
            {
                if (dr["MoeinGuid"] != DBNull.Value)
                    row.MoeinGuid = (Guid)dr["MoeinGuid"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    row.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["Debit_FD"] != DBNull.Value)
                    row.Debit_FD = (decimal)dr["Debit_FD"];
                if (dr["Credit_FD"] != DBNull.Value)
                    row.Credit_FD = (decimal)dr["Credit_FD"];
                // Counts are parsed from text with a fallback of 0, so any numeric column type is
                // accepted.
                if (dr["Count_FD"] != DBNull.Value)
                    row.Count_FD = Utilities.ParseToInt(dr["Count_FD"].ToString(), 0);
                if (dr["Debit_TD"] != DBNull.Value)
                    row.Debit_TD = (decimal)dr["Debit_TD"];
                if (dr["Credit_TD"] != DBNull.Value)
                    row.Credit_TD = (decimal)dr["Credit_TD"];
                if (dr["Count_TD"] != DBNull.Value)
                    row.Count_TD = Utilities.ParseToInt(dr["Count_TD"].ToString(), 0);
                if (dr["Debit_ED"] != DBNull.Value)
                    row.Debit_ED = (decimal)dr["Debit_ED"];
                if (dr["Credit_ED"] != DBNull.Value)
                    row.Credit_ED = (decimal)dr["Credit_ED"];
                if (dr["Count_ED"] != DBNull.Value)
                    row.Count_ED = Utilities.ParseToInt(dr["Count_ED"].ToString(), 0);
                if (dr["Moein_Code"] != DBNull.Value)
                    row.MoeinCode = (long)dr["Moein_Code"];
                if (dr["Moein_Name"] != DBNull.Value)
                    row.MoeinName = dr["Moein_Name"].ToString();
                if (dr["Moein_Account"] != DBNull.Value)
                    row.MoeinAccount = (decimal)dr["Moein_Account"];
                if (dr["Tafsil_Code"] != DBNull.Value)
                    row.TafsilCode = (long)dr["Tafsil_Code"];
                if (dr["Tafsil_Name"] != DBNull.Value)
                    row.TafsilName = dr["Tafsil_Name"].ToString();
                if (dr["Tafsil_Account"] != DBNull.Value)
                    row.TafsilAccount = (decimal)dr["Tafsil_Account"];
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return row;
        }
        private async Task<SanadDetReportBusiness> LoadDataReportAsync(string contextGuid, DbDataReader dr, int index, Guid? kolGuid, Guid? moeinGuid,
            Guid? tafsilGuid, bool isFromGardesh, CancellationToken token, string tranName = "")
        {
            SanadDetReportBusiness item = new SanadDetReportBusiness(contextGuid);
            try
            {
                token.ThrowIfCancellationRequested();
                item.RowIndex = index;
                // Each report row gets a new Guid on every load, so it does not match any stored
                // detail Guid.
                item.Guid = Guid.NewGuid();
                if (dr["AsGuid"] != DBNull.Value)
                    item.AsGuid = (Guid)dr["AsGuid"];
                if (dr["AsType"] != DBNull.Value)
                    item.AsType = PacketParser.Utilities.ParseToShort(dr["AsType"].ToString(), 0);
                if (dr["Credit"] != DBNull.Value)
                    item.Credit = (decimal)dr["Credit"];
                if (dr["Debit"] != DBNull.Value)
                    item.Debit = (decimal)dr["Debit"];
                if (dr["Date"] != DBNull.Value)
                    item.DateM = (DateTime)dr["Date"];
                if (dr["DecimalGuid"] != DBNull.Value)
                    item.DecimalGuid = (Guid)dr["DecimalGuid"];
                if (!isFromGardesh)
                {
                    if (dr["RDesc"] != DBNull.Value)
                        item.Description = dr["RDesc"].ToString();
                    // A blank row description falls back to the voucher description. This assumes
                    // Description is never null before Trim is called.
                    if (string.IsNullOrEmpty(item.Description.Trim()) && dr["SanadDesc"] != DBNull.Value)
                        item.Description = dr["SanadDesc"].ToString();
                }
                else
                {
                    if (dr["SanadDesc"] != DBNull.Value)
                        item.Description = dr["SanadDesc"].ToString();
                }
                if (dr["Qt"] != DBNull.Value)
                    item.Qt = PacketParser.Utilities.ParseTofloat(dr["Qt"].ToString(), 0, 3);
                // The voucher number is shown only when it is positive, and never on
                // opening-account rows.
                if (dr["SanadNo"] != DBNull.Value && (int)dr["SanadNo"] > 0 && item.AsType != (short)Document.OpenAccount)
                    item.SanadNo = dr["SanadNo"].ToString();
                if (dr["CashierGuid"] != DBNull.Value)
                    item.UserGuid = (Guid)dr["CashierGuid"];
                // Rows with a credit amount, and all opening-account rows, take the credit-side
                // accounts. Every other row takes the debit side.
                if (item.Credit > 0 ||
                    (item.AsType == (short)Document.OpenAccount))//در سند افتتاحیه بدهکار و بستانکار معنا ندارد
                {
                    if (dr["CreditTafsilGuid"] != DBNull.Value)
                        await item.SetTafsilAsync(EnSystem.CreditTafsil, (Guid)dr["CreditTafsilGuid"], "", token).ConfigureAwait(false);
                    if (dr["CreditMoeinGuid"] != DBNull.Value)
                        await item.SetMoeinAsync((Guid)dr["CreditMoeinGuid"], "", token).ConfigureAwait(false);
                }
                else
                {
                    if (dr["DebitTafsilGuid"] != DBNull.Value)
                        await item.SetTafsilAsync(EnSystem.DebitTafsil, (Guid)dr["DebitTafsilGuid"], "", token).ConfigureAwait(false);
                    if (dr["DebitMoeinGuid"] != DBNull.Value)
                        await item.SetMoeinAsync((Guid)dr["DebitMoeinGuid"], "", token).ConfigureAwait(false);
                }
                // Turnover queries give plain MoeinGuid and TafsilGuid columns. These are set
                // after the debit and credit side, so they override it. The Tafsil is filed under
                // DebitTafsil.
                if (isFromGardesh)
                {
                    if (dr["MoeinGuid"] != DBNull.Value)
                        await item.SetMoeinAsync((Guid)dr["MoeinGuid"], "", token).ConfigureAwait(false);
                    if (dr["TafsilGuid"] != DBNull.Value)
                        await item.SetTafsilAsync(EnSystem.DebitTafsil, (Guid)dr["TafsilGuid"], "", token).ConfigureAwait(false);
                    if (dr["AsGuid"] != DBNull.Value)
                        item.AsGuid = (Guid)dr["AsGuid"];
                }


                //در صورتي که در چشم انداز هست ممکن است به این روش عدم وجود حساب را مشخص کرد
                if (item.MoeinGuid == Guid.Empty && moeinGuid.HasValue)
                    item.Moein = await MoeinBusiness.GetAsync(contextGuid, moeinGuid.Value, token, tranName).ConfigureAwait(false);
                //در صورتي که در چشم انداز هست ممکن است به این روش عدم وجود حساب را مشخص کرد
                if (item.TafsilGuid == Guid.Empty && tafsilGuid.HasValue)
                    item.Tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Tafsil,
                        tafsilGuid.Value, token, tranName).ConfigureAwait(false);
                if (dr["UserName"] != DBNull.Value)
                    item.UserName = dr["UserName"].ToString();
                return item;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

#if false // another version's header reader (InfoKind, cheque and bill columns, coding and assigned-cheque collections); LoadDataAsync of SanadPersistanceRepository.LoadDataAndBargashtDate.cs is the one built and called
        private async Task<SanadBusiness> LoadDataAsync(DbDataReader dr, bool isLoadDets,
            CancellationToken token, string tranName = "")
        {
            try
            {
                SanadBusiness row = new SanadBusiness(ContextGuid);
                if (dr["SANADNO"] != DBNull.Value)
                    row.SanadNo = (Int32)dr["SANADNO"];
                if (dr["SANADST"] != DBNull.Value)
                    row.SanadSt = (SanadSt)((Int16)dr["SANADST"]);
                else
                    row.SanadSt = SanadSt.Active;
                if (dr["SANADID"] != DBNull.Value)
                    row.SanadId = (Int32)dr["SANADID"];
                if (dr["SANADTYPE"] != DBNull.Value)
                {
                    switch ((short)dr["SANADTYPE"])
                    {
                        case (short)SanadType.Movaghat: row.SanadType = SanadType.Movaghat; break;
                        case (short)SanadType.Pettycash: row.SanadType = SanadType.Pettycash; break;
                        case (short)SanadType.Checkpayable: row.SanadType = SanadType.Checkpayable; break;
                        case (short)SanadType.Checkreceivable: row.SanadType = SanadType.Checkreceivable; break;
                        case (short)SanadType.Updateinvoice: row.SanadType = SanadType.Updateinvoice; break;
                        case (short)SanadType.CostAndBenefit: row.SanadType = SanadType.CostAndBenefit; break;
                        case (short)SanadType.Eftetahiye: row.SanadType = SanadType.Eftetahiye; break;
                        default: row.SanadType = SanadType.Movaghat; break;
                    }
                }
                else
                    row.SanadType = SanadType.Movaghat;
                if (dr["DATEM"] != DBNull.Value)
                    row.DateM = (DateTime)dr["DATEM"];
                if (dr["DESCRIPTION"] != DBNull.Value)
                    row.Description = dr["DESCRIPTION"].ToString();
                if (dr["CashierGuid"] != DBNull.Value)
                    row.SetUserGuid((Guid)dr["CashierGuid"]);
                if (dr["SAL"] != DBNull.Value)
                    row.Sal = (Int16)dr["SAL"];
                if (dr["MAH"] != DBNull.Value)
                    row.Mah = (short)dr["MAH"];
                if (dr["FLAG"] != DBNull.Value)
                    row.SetFlag((Int16)dr["FLAG"]);
                if (dr["HOUR"] != DBNull.Value)
                    row.Hour = (string)dr["HOUR"];
                if (dr["ROZ"] != DBNull.Value)
                    row.Roz = (Int16)dr["ROZ"];
                if (dr["DATECHECKSH"] != DBNull.Value)
                    row.DateCheckSh = (string)dr["DATECHECKSH"];
                if (dr["DATECHECKM"] != DBNull.Value)
                    row.DateCheckM = (DateTime)dr["DATECHECKM"];
                if (dr["DateSH"] != DBNull.Value)
                    row.DateSH = (string)dr["DateSH"];
                ServerStatusForClient serverStatus = ServerStatusForClient.NotSend;
                if (dr["SERVERSTATUSFORRECEIVE"] != DBNull.Value)
                    serverStatus = (ServerStatusForClient)((Int16)dr["SERVERSTATUSFORRECEIVE"]);
                if (dr["SHOULDSEND"] != DBNull.Value)
                    row.SetClientStatus((Int16)dr["SHOULDSEND"], serverStatus);
                else
                    row.SetClientStatus(1, serverStatus);
                if (dr["SUM"] != DBNull.Value)
                    row.Sum = (decimal)dr["SUM"];
                if (dr["InfoKind"] != DBNull.Value)
                    row.InfoKind = (short)dr["InfoKind"];
                if (dr["SanadMode"] != DBNull.Value)
                    row.SanadMode = (short)dr["SanadMode"];
                if (dr["CodeSal"] != DBNull.Value)
                    row.CodeSal = (Int16)dr["CodeSal"];
                if (dr["Status"] != DBNull.Value)
                    row.StatusId = (Int16)dr["Status"];
                if (dr["DateCheckType"] != DBNull.Value)
                    row.DateCheckType = (Int16)dr["DateCheckType"];
                if (dr["DateCheckSystem"] != DBNull.Value)
                    row.DateCheckSystem = (Int16)dr["DateCheckSystem"];
                if (dr["IsSendMessageToKasbokar"] != DBNull.Value)
                    row.IsSendMessageToKasbokar = (bool)dr["IsSendMessageToKasbokar"];
                if (dr["UserName"] != DBNull.Value)
                    row.UserName = dr["UserName"].ToString();
                if (dr["HamsanMode"] != DBNull.Value)
                    row.HamsanMode = (byte)dr["HamsanMode"];
                if (dr["HamsanBedehkar"] != DBNull.Value)
                    row.HamsanBedehkar = (decimal)dr["HamsanBedehkar"];
                if (dr["HamsanBestankar"] != DBNull.Value)
                    row.HamsanBestankar = (decimal)dr["HamsanBestankar"];
                if (dr["HamsanMandeh"] != DBNull.Value)
                    row.HamsanMandeh = (decimal)dr["HamsanMandeh"];
                if (dr["CheckType"] != DBNull.Value)
                    row.CheckType = (byte)dr["CheckType"];
                if (dr["CheckName"] != DBNull.Value)
                    row.CheckName = (string)dr["CheckName"];
                if (dr["CheckNo"] != DBNull.Value)
                    row.CheckNo = (string)dr["CheckNo"];
                if (dr["CheckDate"] != DBNull.Value)
                    row.CheckDate = (DateTime)dr["CheckDate"];
                if (dr["Sayyad"] != DBNull.Value)
                    row.Shomareh = (string)dr["Sayyad"];
                if (dr["BillNo"] != DBNull.Value)
                    row.BillNo = (string)dr["BillNo"];
                if (dr["FishVar"] != DBNull.Value)
                    row.FishVariz = (string)dr["FishVar"];
                if (isLoadDets)
                {
                    // Details are looked up by voucher number. Codings and assigned cheques are
                    // looked up by the voucher's Guid.
                    row.Sanad_DetCollection = await GetVSanadDetail(row.SanadNo, ContextGuid, "", token);
                    row.Sanad_CodingCollection =
                            await GetSanadCodingSimpleByGuidAsync(row.Guid, tranName, token).ConfigureAwait(false);
                    row.Assignment_CheckCollection =
                            await AssignmentCheckBusiness.GetAllAssignmentCheckBusinessAsync
                                    (ContextGuid, row.Guid, tranName, token).ConfigureAwait(false);
                }
                return row;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException("Operation cancelled by user.");
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
#endif
        private async Task<Sanad_DetBusiness> LoadDataVSanadDetail(DbDataReader dr, Guid asGuid,
            Document asType, int ordinal, CancellationToken token, string tranName)
        {
            Sanad_DetBusiness item =
                           new Sanad_DetBusiness(ContextGuid, EnSystem.Financial, asGuid, asType, ordinal);
            try
            {
                if (dr["Description"] != DBNull.Value)
                    item.RowDesc = dr["Description"].ToString();
                if (dr["Debit"] != DBNull.Value)
                    item.Debit = (decimal)dr["Debit"];
                if (dr["Credit"] != DBNull.Value)
                    item.Credit = (decimal)dr["Credit"];
                if (dr["GUID"] != DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];
                if (dr["QT"] != DBNull.Value)
                    item.Qt = PacketParser.Utilities.ParseToDecimal(dr["QT"].ToString(), 0, 0);
                if (dr["DecimalGuid"] != DBNull.Value)
                    item.DecimalGuid = (Guid)dr["DecimalGuid"];
                if (dr["MoeinGuid"] != DBNull.Value)
                    await item.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName).ConfigureAwait(false);
                if (dr["TafsilGuid"] != DBNull.Value)
                    await item.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token).ConfigureAwait(false);
                if (dr["TafsilGuid2"] != DBNull.Value)
                    await item.SetTafsil2GuidAsync((Guid)dr["TafsilGuid2"], tranName, token).ConfigureAwait(false);
                if (dr["TafsilGuid3"] != DBNull.Value)
                    await item.SetTafsil3GuidAsync((Guid)dr["TafsilGuid3"], tranName, token).ConfigureAwait(false);
                if (dr["TafsilGuid4"] != DBNull.Value)
                    await item.SetTafsil4GuidAsync((Guid)dr["TafsilGuid4"], tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return item;
        }

        public override async Task<DateTime?> GetSanadBargashtDateAsync(decimal price,
            Guid debitTafsilGuid, Guid creditTafsilGuid,
            int sanadNo, CancellationToken token, string tranName)
        {
            try
            {
                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@Price",price),
                    new SqlParameter("@DebitTafsilGuid",debitTafsilGuid),
                    new SqlParameter("@CreditTafsilGuid",creditTafsilGuid)
                };

                using (var dr = await context.ExecuteReaderAsync("SP_GetSanadBargashtDate", parameters, tranName, token,
                    CommandType.StoredProcedure))
                {
                    // Only the first row is read. sanadNo is not sent to the procedure. The method
                    // returns null when there is no row or the date is null.
                    if (await dr.ReadAsync(token))
                    {
                        if (dr["SanadBargashtDate"] != DBNull.Value)
                            return (DateTime)dr["SanadBargashtDate"];
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return null;
        }

        public override async Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName)
        {
            List<Sanad_DetBusiness> list = new List<Sanad_DetBusiness>();
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                // These four account-type groups are passed to the stored procedure, which uses
                // them to decide which accounts are closed at year end.
                List<Guid> guids = new List<Guid>
                {
                    ParentDefaults.HesabTypeGuids.Darayi,
                    ParentDefaults.HesabTypeGuids.Bedehi,
                    ParentDefaults.HesabTypeGuids.Sarmaye,
                    ParentDefaults.HesabTypeGuids.HesabHayeEntezami
                };
                // The type list is saved as a query reference first, and the procedure only
                // receives the id that save returns. Any error is raised here, before the
                // procedure runs.
                var saveListGuidResult =
                    await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid, guids, token, tranName).ConfigureAwait(false);
                saveListGuidResult.throwExceptionIfError();
                // The context changes are saved before the procedure runs. Otherwise it could not
                // see the saved type list through its reference id.
                await context.SaveChangesAsync(token).ConfigureAwait(false);
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@TypeGuidsRefrencedId",saveListGuidResult.value)
                };
                using (var dr = await context.ExecuteReaderAsync("SP_Transfer_SanadCloseTemporaryAccounts", parameters,
                    tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    int ordinal = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Closing rows are built with Guid.Empty and Document.AllAccounts because
                        // they don't belong to any existing voucher yet. Ordinals count up from 0
                        // in the order the reader returns rows.
                        var det = new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.Financial, Guid.Empty, Document.AllAccounts, ordinal++);
                        // SumDebit, SumCredit and MoeinGuid are cast without a DBNull check, so
                        // the procedure has to return a value for each of them on every row.
                        // TafsilGuid may be null.
                        decimal sumDebit = (decimal)dr["SumDebit"];
                        // Credit minus debit gives each account's net balance. The closing row
                        // posts it on the opposite side so the account ends at zero. For example,
                        // SumCredit 1,500 and SumDebit 2,000 give -500, which becomes a 500 credit.
                        // SumCredit 800 and SumDebit 300 give a 500 debit.
                        decimal sum = (decimal)dr["SumCredit"] - sumDebit;
                        if (sum < 0)
                            det.Credit = -sum;
                        else if (sum > 0)
                            det.Debit = sum;
                        else continue;
                        await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName).ConfigureAwait(false);
                        if (dr["TafsilGuid"] != DBNull.Value)
                            await det.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token).ConfigureAwait(false);
                        list.Add(det);
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false); }
            return list;
        }


    }
}
