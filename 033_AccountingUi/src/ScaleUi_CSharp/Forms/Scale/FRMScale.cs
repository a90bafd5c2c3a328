/*
 * Saves the scale settings held in _cls as a serial connection through ScaleInfoService. The
 * dialog then either shows the errors and stays open, or closes with OK; cancel closes it with
 * Cancel.
 */
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Windows.Forms;

namespace ScaleUi_CSharp.Forms.Scale
{
    public partial class FRMScale : CacheBaseForm
    {
        IScaleInfo? _cls;


        readonly ScaleInfoService scaleInfoService;
        private async void RadinSerial_btnSabt_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Forces the connection type to serial before saving, replacing any earlier value.
                _cls.ConnetcionType = PacketParser.Entities.ConnectionType.Serial;
                res.AddReturnedValue( await scaleInfoService.SaveAsync(_cls));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Adding the exception to res lets the finally block report it the same way as a
                // failed save result.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after both success and exception: any recorded error keeps the form open;
                // otherwise the caller receives DialogResult.OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void RadinSerial_btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting Cancel before closing tells the caller that nothing was saved.
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
