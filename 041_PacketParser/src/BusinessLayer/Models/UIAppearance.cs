/*
 * Holds a UI element's text, tooltip, icon, visual style and font settings. CheckValidationAsync
 * validates them and collects problems into a ReturnedSaveFuncInfo instead of throwing, so both
 * checks can add errors in one call.
 */
using System;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class UIAppearance
    {
        public string Text { get; set; }
        public string ToolTipMessage { get; set; }
        public byte[] Icon { get; set; }
        public AIContainerVisualStyle VisualStyle { get; set; }
        public string ForeColor { get; set; }
        public bool IsItalic { get; set; }
        public bool Bold { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ContentAlignment TextAlign { get; set; }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Sizes 6 through 72 inclusive pass. A size such as 5.5 or 80 adds an error that
                // includes the rejected value.
                if (this.FontSize < 6 || this.FontSize > 72)
                {
                    await res.AddErrorAsync(String.Format("سایز فونت معتبر نمی باشد \r\n {0}", this.FontSize)).ConfigureAwait(false);
                }

                // A null Icon passes; only a non-null, zero-length array is rejected.
                if (Icon != null && Icon.Length == 0)
                {
                    await res.AddErrorAsync("آیکن وارد شده معتبر نمی باشد").ConfigureAwait(false);
                }

                return res;
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded on the result as a cancelled token and is not logged.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other exception is logged and attached to the result, so the method still
                // returns normally.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }


    }
}
