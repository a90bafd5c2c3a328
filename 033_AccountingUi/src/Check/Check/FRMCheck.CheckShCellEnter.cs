/*
 * When a cell of DGCheckSH is entered, looks up the payment document for the current cheque's
 * MasterGuid through PardakhtBusiness and shows its SanadNo in LBLSanadNO. The label is cleared
 * when there is no master Guid or no matching document.
 */
using System;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Check.Check;

partial class FRMCheck
{
    private async void DGCheckSH_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A null CurrentChequeSh or a null or empty MasterGuid clears the label without a
                // lookup.
                if ((CurrentChequeSh?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                {
                    LBLSanadNO.Text = "";
                    return;
                }

                var sanad = await PardakhtBusiness.GetAsync(ContextGuid,
                    CurrentChequeSh.MasterGuid ?? Guid.Empty, ClsCache.GetCache(ContextGuid).Source == PacketParser.Entities.ENSource.Accounting);
                if (sanad is null)
                {
                    LBLSanadNO.Text = "";
                    return;
                }


                LBLSanadNO.Text =Utilities.GetTranslate( $"شماره سند اعلام پرداخت چک : {sanad.SanadNo}");

                    
            }catch(Exception Exception)
            {
                Serilog.Log.Error(Exception, "");
            }
        }

}
