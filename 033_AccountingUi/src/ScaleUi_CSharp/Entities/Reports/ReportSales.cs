/*
 * Sales report whose JSON constructor takes concrete ReportSaleDet rows and stores them in the
 * List inherited from BaseReportSales, typed as IReportSaleDet.
 */
using Newtonsoft.Json;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces.Reports;
using System.Collections.Generic;
using System.Linq;

namespace ScaleUi_CSharp.Entities.Reports
{
    public class ReportSales : BaseReportSales
    {
        public ReportSales()
        {
        }

        [JsonConstructor]
        public ReportSales(List<ReportSaleDet> list)
        {
            List = list != null ? list.Cast<IReportSaleDet>().ToList() : null;
        }
    }
}
