using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;
using PrintV6;
using Serilog;

namespace AccountingUi.Report.Customers.SUMCust
{
    public partial class FRMSumCustomer
    {
        /// <summary>
        /// Prints the customers shown (the group and search applied) on the paper asked, through the customers'
        /// sums layout (StiType.SumCustomer).
        /// </summary>
        private async void Print(ENPrintType printType)
        {
            try
            {
                var list = _listDataForDisplay?.ToList();
                if (list == null || list.Count == 0)
                    return;
                var report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.SumCustomer, printType);
                report.ListData ??= new List<object>();
                report.ListData.AddRange(list);
                await report.PrintAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
