/*
 * Copies four kinds of records (bank wage titles, file entries with Status true, customer roles
 * and dynamic reports) from the old context to the new one, each in its own static method that
 * runs only when its TransferMaliYearConfig flag is set. Each method reads from oldContextGuid,
 * maps the items through a mapper singleton into business objects bound to newContextGuid, saves
 * them and collects the outcomes in a ReturnedSaveFuncInfo. Wages and roles are mapped and saved
 * as one batch, while files and reports are loaded and saved one at a time. On every path, the
 * finally block passes a Persian caption and the result to the matching TransferAggregator member.
 * That member therefore gets an outcome even when the flag is off or an exception is thrown.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Customer;
using EntityCache.Mapping.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {
        #region کارمزد بانکی
        private static async Task TransferWagesAsync(string oldContextGuid, string newContextGuid,
            TransferAggregator transferAggregtor,
            TransferMaliYearConfig config)
        {
            // The result is created before the try so the finally block can report it on every
            // path, including the early return when config.Wage is false.
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            int countTransfer = 0;
            try
            {
                if (!config.Wage)
                    return;

                // Records are read with a default WageFilter and mapped into a new list of objects
                // tied to newContextGuid.
                var olds = await WageBusiness.GetAllAsync(oldContextGuid, new WageFilter());
                List<WageBusiness> news =
                    await WageMapper.Instance.MapListAsync(newContextGuid, olds,
                        new List<WageBusiness>());
                countTransfer = news.Count;
                // A new CancellationToken() can never be cancelled, so this batch save cannot be
                // stopped from here.
                var detailInfoL = await WageBusiness.SaveRangeAsync(EnSystem.Accounting,
                    new CancellationToken(), news, false);
                returnedSaveFuncInfo.AddReturnedValue(detailInfoL, ReturnedState.Success);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and added to the result, and the
                // finally block checks that result before writing any success text.
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                // Success text is added only when the result has no error or warning. With
                // config.Wage false, nothing is counted, so the message reports (0) titles.
                if (!returnedSaveFuncInfo.HasError && !returnedSaveFuncInfo.HasWarning)
                {
                    returnedSaveFuncInfo.AddInformation(@$"انتقال ({countTransfer}) عنوان کارمزد بانکی با موفقیت انجام شد");
                }
                // TrySetResult hands the aggregator's Wage member a caption and the result,
                // whatever the outcome.
                transferAggregtor.Wage.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("کارمزد بانکی", returnedSaveFuncInfo));
            }
        }
        #endregion

        #region فایل های مختلف
        private static async Task TransferFileInfoAsync(string oldContextGuid, string newContextGuid,
            TransferAggregator transferAggregtor,
            TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            int countNegtel = 0;
            try
            {

                if (!config.FileInfo)
                    return;

                // Only the Guids of file entries with Status true are fetched here, and each entry
                // is loaded separately below.
                var fileInfoList = await FileInfoBusiness.GetAllGuidListAsync(oldContextGuid, new FileInfoFilter
                {
                    Status = true
                });
                // The count comes from the full Guid list, so it includes entries that are later
                // skipped for Guid.Empty or for loading as null.
                countNegtel = fileInfoList.Count;
                foreach (var fileInfoGuid in fileInfoList ?? new List<Guid>())
                {
                    if (fileInfoGuid == Guid.Empty) continue;

                    var item = await FileInfoBusiness.GetAsync(oldContextGuid, fileInfoGuid);
                    if (item == null) continue;
                    // Each entry is mapped onto a fresh FileInfoBusiness bound to the new context.
                    var newItem = await FileInfoMapper.Instance.MapAsync(newContextGuid, item, new FileInfoBusiness(newContextGuid));
                    // Each save result is added to the result one at a time, so one failing file
                    // does not stop the rest of the loop.
                    returnedSaveFuncInfo.AddReturnedValue(await newItem.SaveAsync(EnSystem.Accounting, 10, false));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                if (!returnedSaveFuncInfo.HasError && !returnedSaveFuncInfo.HasWarning)
                {
                    returnedSaveFuncInfo.AddInformation(@$"انتقال ({countNegtel}) فایل با موفقیت انجام شد");
                }
                transferAggregtor.FileInfo.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("فایل ها (تصاویر)", returnedSaveFuncInfo));

            }
        }
        #endregion

        #region نقش های اشخاص
        private static async Task TransferCustomerRolesAsync(string oldContextGuid, string newContextGuid,
            TransferAggregator transferAggregtor,
            TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            int countTransfer = 0;
            try
            {
                if (!config.CustomerRole)
                    return;

                // Unlike wages, roles are read with no filter argument.
                var olds = await CustomerRoleBusiness.GetAllAsync(oldContextGuid);
                List<CustomerRoleBusiness> news =
                    await CustomerRoleMapper.Instance.MapListAsync(newContextGuid, olds,
                        new List<CustomerRoleBusiness>());
                countTransfer = news.Count;
                // The roles are saved as one batch with a token that is never cancelled, just as
                // wages are.
                var detailInfoL = await CustomerRoleBusiness.SaveRangeAsync(EnSystem.Accounting,
                    new CancellationToken(), news, false);
                returnedSaveFuncInfo.AddReturnedValue(detailInfoL, ReturnedState.Success);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                if (!returnedSaveFuncInfo.HasError && !returnedSaveFuncInfo.HasWarning)
                {
                    returnedSaveFuncInfo.AddInformation(@$"انتقال ({countTransfer}) نقش اشخاص با موفقیت انجام شد");
                }
                transferAggregtor.CustomerRole.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("نقش اشخاص", returnedSaveFuncInfo));
            }
        }
        #endregion

        #region گزارشات پویا
        private static async Task TransferReportsAsync(string oldContextGuid, string newContextGuid,
            TransferAggregator transferAggregtor,
            TransferMaliYearConfig config)
        {


            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            int countReport = 0;
            try
            {

                if (!config.Reports)
                    return;

                var reports = await ReportGeneratorBusiness.GetAllAsync(oldContextGuid);
                // A null or empty report list returns early. The finally block still runs and
                // reports (0) reports.
                if (reports == null || !reports.Any()) return;
                countReport = reports.Count();
                foreach (var report in reports)
                {

                    // Each listed report is loaded again by its Guid, and this loaded copy, not
                    // the list entry, is mapped. Reports that load as null are skipped but are
                    // still included in countReport.
                    var currentReport = await ReportGeneratorBusiness.GetAsync(oldContextGuid, report.Guid);
                    if (currentReport == null) continue;
                    var newReport =
                        await EntityCache.Mapping.BusinessMappers.ReportGeneratorMapper.Instance.MapAsync(newContextGuid, currentReport,
                            new ReportGeneratorBusiness(newContextGuid));
                    // default passes the default value of SaveAsync's parameter.
                    returnedSaveFuncInfo.AddReturnedValue(await newReport.SaveAsync(default));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                if (!returnedSaveFuncInfo.HasError && !returnedSaveFuncInfo.HasWarning)
                {
                    returnedSaveFuncInfo.AddInformation(
                        @$"انتقال ({countReport}) گزارش پویا با موفقیت انجام شد");
                }
                // The Reports member receives its caption and result whether the loop finished,
                // returned early or threw.
                transferAggregtor.Reports.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("گزارشات پویا", returnedSaveFuncInfo));
            }
        }
        #endregion
    }
}
