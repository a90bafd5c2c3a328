using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;

namespace AccountingUi.factor
{
    public partial class FRM_Factor
    {
        /// <summary>
        /// Prints, exports (format) or designs the saved invoice through clsOrder.PrintAsync with the
        /// invoice layout (pre-invoices with theirs); a miscellaneous customer's typed name goes with it.
        /// Nothing prints while the print button is hidden or disabled.
        /// </summary>
        private async Task PrintAsync(StiExportFormat? format, bool isDesignMode = false)
        {
            try
            {
                if (TSBPrint.Enabled == false || TSBPrint.Visible == false)
                    return;
                var isCustomerMotefareghe = ucTafsilSelecteor.CustomerMotefareghe
                                            && !string.IsNullOrEmpty(ucTafsilSelecteor.TafsilMotefaregheName);
                if (IsDisposed) return;
                await clsOrder.PrintAsync(new OrderPrintConfig
                {
                    ContextGuid = ContextGuid,
                    Format = format,
                    IsCustomerMotefareghe = isCustomerMotefareghe,
                    IsDesignMode = isDesignMode,
                    Name = ucTafsilSelecteor.TafsilMotefaregheName,
                    Order = _order,
                    Owner = this,
                    Print = _Print,
                    Type = _order.FactorType is Document.PishFactor or Document.PishFactorForoosh or Document.PishFactorForosh
                        ? StiType.PishFactor : StiType.Factor
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
