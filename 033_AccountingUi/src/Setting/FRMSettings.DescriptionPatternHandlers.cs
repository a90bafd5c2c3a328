/*
 * Event handlers for the settings form. They let the user build description templates by inserting
 * bracketed tokens, pick or clear related lookups, and save the settings. Clicking one of the
 * description text boxes stores a number from 1 to 22 for that box in the shared field
 * AutoDescriptionTextType, or 0 if the box is not focused. Each token button then switches on that
 * number and passes its token and the matching box to TxtSetter, so a box must be clicked before
 * any description button does anything. Selection handlers open modal pickers and copy the chosen
 * title and Guid into text boxes, labels or fields, and the delete handlers reset those to
 * Guid.Empty and placeholder text. btnSaveSetting_Click calls SetDataAsync, starts
 * ReconnectToHostAsync in the background on success and reports the outcome; most handlers catch
 * every exception and log it, leaving controls in whatever state they had reached.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;

using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {

        /// <summary>
        /// Puts back the lost-focus background color on the message text box when the user leaves
        /// it; the color is read from the application settings on each call.
        /// </summary>
        public void TXTPayamak_Reception_Leave1(object sender, global::System.EventArgs e)
        {
            TXTPayamak_Reception.BackColor = global::AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// Lets the text box be edited only while the check box is ticked; unchecking disables the
        /// box but does not clear the text already in it.
        /// </summary>
        public void CBSendGhestM_Moavagh_CheckedChanged(object sender, global::System.EventArgs e)
        {
            TXTGhestM_PayamakMoavagh.Enabled = CBSendGhestM_Moavagh.Checked;
        }

        /// <summary>
        /// Hands the bracketed count token to TxtSetter for the message text box. Unlike the
        /// description buttons further down, it never reads AutoDescriptionTextType, so it always
        /// targets this one box.
        /// </summary>
        public void BTNCount_GhestM_Click(object sender, global::System.EventArgs e)
        {
            TxtSetter(TXTGhestM_PayamakMoavagh, "[تعداد]");
        }

        public async void BTNPayamak_SelectionCust_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                // The setting object is fetched before the picker opens, so it is retrieved even
                // when the user then cancels. On cancel the early return leaves both the text box
                // and the stored Guid untouched.
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var frm = new AccountingUi.Selection.FrmCustomerSelectionMain(ContextGuid, true);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                // The visible title and the Guid written into setting.Payamak are updated together
                // so the box reflects the stored selection. This handler does not save the setting
                // object itself.
                TXTPayamak_SelectionCust.Text = frm.CurrentTitle;
                setting.Payamak.Payamak_SelectionCust_ID = frm.SelecteGuid;
            }
            catch (global::System.Exception ex)
            {
                // Any failure from GetSettingAsync, the selection form or the assignments is
                // logged with an empty message and swallowed. An exception escaping an async void
                // handler could not be observed by the caller.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears the customer selection. The Guid on the fetched setting object is reset first and
        /// the text box second, so if GetSettingAsync throws, neither of them changes.
        /// </summary>
        public async void BTNPayamak_DeleteSelection_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                setting.Payamak.Payamak_SelectionCust_ID = Guid.Empty;
                TXTPayamak_SelectionCust.Text = "";
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the connection string dialog seeded with the current text, so the user edits the
        /// existing value rather than starting from blank. ENSource.Accounting is passed through to
        /// the dialog unchanged.
        /// </summary>
        public void BTN_SQLCN_OLD_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                var frm = new FormCustom.BackUp.Forms.FrmSetConnectionString(ContextGuid, ENSource.Accounting, TXT_SQLCN_OLD.Text);
                FormCustom.Utilities.CheckVisibility(this);
                // Only an OK result replaces the text box content. Cancelling keeps the old value
                // even if it was changed inside the dialog.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    TXT_SQLCN_OLD.Text = frm.ConnectionString;
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears only the connection string text box, with no confirmation and no other state
        /// reset.
        /// </summary>
        public void BTN_SQLCNOLD_Delete_Click(object sender, global::System.EventArgs e)
        {
            TXT_SQLCN_OLD.Text = "";
        }

        /// <summary>
        /// Takes the box from sender rather than naming it, so one handler can be wired to any
        /// number of description boxes, each of which gets the focused color.
        /// </summary>
        public void TXTSellDescription_Enter(object sender, global::System.EventArgs e)
        {
            ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        /// <summary>
        /// Pairs with TXTSellDescription_Enter and works the same way through sender, putting back
        /// the lost-focus color from the application settings.
        /// </summary>
        public void TXTSellDetailDescription_Leave(object sender, global::System.EventArgs e)
        {
            ((TextBox)sender).BackColor = global::AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// Inserts the number token into whichever invoice description box was last clicked while
        /// focused. Only types 1 to 9 have cases; 0 and 10 to 22 match nothing, so the click then
        /// changes no box.
        /// </summary>
        public void BTNFactorNO_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                // AutoDescriptionTextType is written by TXTSellDescription_Click. For example,
                // clicking TXTBuyDescription while it has focus stores 4, and this switch then
                // reaches case 4 and passes TXTBuyDescription.
                switch (AutoDescriptionTextType)
                {
                    // Types 1 to 3 are the three sell boxes, the same numbering
                    // TXTSellDescription_Click assigns from their names.
                    case 1:
                        {
                            TxtSetter(TXTSellDescription, "[شماره]");
                            break;
                        }

                    case 2:
                        {
                            TxtSetter(TXTSellDetailProductDescription, "[شماره]");
                            break;
                        }

                    case 3:
                        {
                            TxtSetter(TXTSellDetailSeviceDescription, "[شماره]");
                            break;
                        }

                    // Types 4 and 5 are the two buy boxes.
                    case 4:
                        {
                            TxtSetter(TXTBuyDescription, "[شماره]");
                            break;
                        }

                    case 5:
                        {
                            TxtSetter(TXTBuyDetailDescription, "[شماره]");
                            break;
                        }

                    // Types 6 to 9 are the BackSell and BackBuy boxes, in the order
                    // TXTSellDescription_Click numbers them.
                    case 6:
                        {
                            TxtSetter(TXTBackSellDescription, "[شماره]");
                            break;
                        }

                    case 7:
                        {
                            TxtSetter(TXTBackSellDetailDescription, "[شماره]");
                            break;
                        }

                    case 8:
                        {
                            TxtSetter(TXTBackBuyDescription, "[شماره]");
                            break;
                        }

                    case 9:
                        {
                            TxtSetter(TXTBackBuyDetailDescription, "[شماره]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared click handler for all 22 description boxes: it maps the clicked box's Name to the
        /// type number the token buttons read. A box sets its own number only if it holds focus at
        /// that moment; otherwise the type becomes 0, and every description token button does
        /// nothing until a box is clicked again.
        /// </summary>
        public void TXTSellDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                // Matching is by the control's Name string, so renaming a box in the designer
                // stops it from setting a type. A null Name becomes an empty string, which matches
                // no case and leaves the previous type in place.
                switch (((TextBox)sender).Name ?? "")
                {
                    case "TXTSellDescription":
                        {
                            // Because Focused is checked, the stored type only ever names a box
                            // that has focus at click time. When it does not, 0 replaces any
                            // earlier value instead of keeping a stale number from another box.
                            AutoDescriptionTextType = TXTSellDescription.Focused ? 1 : 0;
                            break;
                        }

                    case "TXTSellDetailProductDescription":
                        {
                            AutoDescriptionTextType = TXTSellDetailProductDescription.Focused ? 2 : 0;
                            break;
                        }

                    case "TXTSellDetailSeviceDescription":
                        {
                            AutoDescriptionTextType = TXTSellDetailSeviceDescription.Focused ? 3 : 0;
                            break;
                        }

                    case "TXTBuyDescription":
                        {
                            AutoDescriptionTextType = TXTBuyDescription.Focused ? 4 : 0;
                            break;
                        }

                    case "TXTBuyDetailDescription":
                        {
                            AutoDescriptionTextType = TXTBuyDetailDescription.Focused ? 5 : 0;
                            break;
                        }

                    case "TXTBackSellDescription":
                        {
                            AutoDescriptionTextType = TXTBackSellDescription.Focused ? 6 : 0;
                            break;
                        }

                    case "TXTBackSellDetailDescription":
                        {
                            AutoDescriptionTextType = TXTBackSellDetailDescription.Focused ? 7 : 0;
                            break;
                        }

                    case "TXTBackBuyDescription":
                        {
                            AutoDescriptionTextType = TXTBackBuyDescription.Focused ? 8 : 0;
                            break;
                        }

                    case "TXTBackBuyDetailDescription":
                        {
                            AutoDescriptionTextType = TXTBackBuyDetailDescription.Focused ? 9 : 0;
                            break;
                        }

                    // Numbers 10 to 14 cover the Reception boxes and 15 to 20 the Pardakht boxes.
                    // The Reception/Pardakht buttons further down switch only within this range.
                    case "TXTReceptionDescription":
                        {
                            AutoDescriptionTextType = TXTReceptionDescription.Focused ? 10 : 0;
                            break;
                        }

                    case "TXTReceptionNaghdDescription":
                        {
                            AutoDescriptionTextType = TXTReceptionNaghdDescription.Focused ? 11 : 0;
                            break;
                        }

                    case "TXTReceptionHavaleDescription":
                        {
                            AutoDescriptionTextType = TXTReceptionHavaleDescription.Focused ? 12 : 0;
                            break;
                        }

                    case "TXTReceptionCheckDescription":
                        {
                            AutoDescriptionTextType = TXTReceptionCheckDescription.Focused ? 13 : 0;
                            break;
                        }

                    case "TXTReceptionEnteghalDescription":
                        {
                            AutoDescriptionTextType = TXTReceptionEnteghalDescription.Focused ? 14 : 0;
                            break;
                        }

                    case "TXTPardakhtDescription":
                        {
                            AutoDescriptionTextType = TXTPardakhtDescription.Focused ? 15 : 0;
                            break;
                        }

                    case "TXTPardakhtNaghdDescription":
                        {
                            AutoDescriptionTextType = TXTPardakhtNaghdDescription.Focused ? 16 : 0;
                            break;
                        }

                    case "TXTPardakhtHavaleDescription":
                        {
                            AutoDescriptionTextType = TXTPardakhtHavaleDescription.Focused ? 17 : 0;
                            break;
                        }

                    case "TXTPardakhtCheckSHDescription":
                        {
                            AutoDescriptionTextType = TXTPardakhtCheckSHDescription.Focused ? 18 : 0;
                            break;
                        }

                    case "TXTPardakhtCheckMDescription":
                        {
                            AutoDescriptionTextType = TXTPardakhtCheckMDescription.Focused ? 19 : 0;
                            break;
                        }

                    case "TXTPardakhtEnteghalDescription":
                        {
                            AutoDescriptionTextType = TXTPardakhtEnteghalDescription.Focused ? 20 : 0;
                            break;
                        }

                    // Types 21 and 22 belong to the two Sanad boxes, which only the three Sanad
                    // buttons at the end of the list act on.
                    case "TXTSanadDescription":
                        {
                            AutoDescriptionTextType = TXTSanadDescription.Focused ? 21 : 0;
                            break;
                        }

                    case "TXTSanadDetailDescription":
                        {
                            AutoDescriptionTextType = TXTSanadDetailDescription.Focused ? 22 : 0;
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                // A sender that is not a TextBox makes the cast throw. The exception is logged and
                // AutoDescriptionTextType keeps its previous value.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same dispatch as BTNFactorNO_Click over types 1 to 9, passing the date token
        /// instead. Types outside that range do nothing.
        /// </summary>
        public void BTNFactorDate_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 1:
                        {
                            TxtSetter(TXTSellDescription, "[تاریخ]");
                            break;
                        }

                    case 2:
                        {
                            TxtSetter(TXTSellDetailProductDescription, "[تاریخ]");
                            break;
                        }

                    case 3:
                        {
                            TxtSetter(TXTSellDetailSeviceDescription, "[تاریخ]");
                            break;
                        }

                    case 4:
                        {
                            TxtSetter(TXTBuyDescription, "[تاریخ]");
                            break;
                        }

                    case 5:
                        {
                            TxtSetter(TXTBuyDetailDescription, "[تاریخ]");
                            break;
                        }

                    case 6:
                        {
                            TxtSetter(TXTBackSellDescription, "[تاریخ]");
                            break;
                        }

                    case 7:
                        {
                            TxtSetter(TXTBackSellDetailDescription, "[تاریخ]");
                            break;
                        }

                    case 8:
                        {
                            TxtSetter(TXTBackBuyDescription, "[تاریخ]");
                            break;
                        }

                    case 9:
                        {
                            TxtSetter(TXTBackBuyDetailDescription, "[تاریخ]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Inserts the invoice-description token into any of the nine invoice boxes, types 1 to 9,
        /// with the same mapping as the number and date buttons.
        /// </summary>
        public void BTNFactorDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 1:
                        {
                            TxtSetter(TXTSellDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 2:
                        {
                            TxtSetter(TXTSellDetailProductDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 3:
                        {
                            TxtSetter(TXTSellDetailSeviceDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 4:
                        {
                            TxtSetter(TXTBuyDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 5:
                        {
                            TxtSetter(TXTBuyDetailDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 6:
                        {
                            TxtSetter(TXTBackSellDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 7:
                        {
                            TxtSetter(TXTBackSellDetailDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 8:
                        {
                            TxtSetter(TXTBackBuyDescription, "[شرح فاکتور]");
                            break;
                        }

                    case 9:
                        {
                            TxtSetter(TXTBackBuyDetailDescription, "[شرح فاکتور]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The product-code token reaches only types 2, 5, 7 and 9. Types 6 and 8 have cases with
        /// no call, so, like 1, 3, 4, 0 and 10 to 22, they leave every box unchanged.
        /// </summary>
        public void BTNFactorPRDCode_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 2:
                        {
                            TxtSetter(TXTSellDetailProductDescription, "[کد کالا]");
                            break;
                        }

                    case 5:
                        {
                            TxtSetter(TXTBuyDetailDescription, "[کد کالا]");
                            break;
                        }

                    case 6:
                        {
                            break;
                        }

                    case 7:
                        {
                            TxtSetter(TXTBackSellDetailDescription, "[کد کالا]");
                            break;
                        }

                    case 8:
                        {
                            break;
                        }

                    case 9:
                        {
                            TxtSetter(TXTBackBuyDetailDescription, "[کد کالا]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Mirrors BTNFactorPRDCode_Click with the product-name token: only types 2, 5, 7 and 9
        /// reach TxtSetter.
        /// </summary>
        public void BTNFactorPRDName_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 2:
                        {
                            TxtSetter(TXTSellDetailProductDescription, "[نام کالا]");
                            break;
                        }

                    case 5:
                        {
                            TxtSetter(TXTBuyDetailDescription, "[نام کالا]");
                            break;
                        }

                    case 6:
                        {
                            break;
                        }

                    case 7:
                        {
                            TxtSetter(TXTBackSellDetailDescription, "[نام کالا]");
                            break;
                        }

                    case 8:
                        {
                            break;
                        }

                    case 9:
                        {
                            TxtSetter(TXTBackBuyDetailDescription, "[نام کالا]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Service tokens go only to TXTSellDetailSeviceDescription, so a single comparison with 3
        /// takes the place of a switch; any other type, including 0, is ignored.
        /// </summary>
        public void BTNFactorServiceCode_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                if (AutoDescriptionTextType == 3)
                {
                    TxtSetter(TXTSellDetailSeviceDescription, "[کد سرویس]");
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same single-box check as the service-code button, with the service-name token.
        /// </summary>
        public void BTNFactorServiceName_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                if (AutoDescriptionTextType == 3)
                {
                    TxtSetter(TXTSellDetailSeviceDescription, "[نام سرویس]");
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The row-description token goes to types 2, 3, 5, 7 and 9. Types 1, 4, 6 and 8 match no
        /// case and are ignored, as are 0 and everything from 10 up.
        /// </summary>
        public void BTNFactorRowDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 2:
                        {
                            TxtSetter(TXTSellDetailProductDescription, "[شرح سطر]");
                            break;
                        }

                    case 3:
                        {
                            TxtSetter(TXTSellDetailSeviceDescription, "[شرح سطر]");
                            break;
                        }

                    case 5:
                        {
                            TxtSetter(TXTBuyDetailDescription, "[شرح سطر]");
                            break;
                        }

                    case 7:
                        {
                            TxtSetter(TXTBackSellDetailDescription, "[شرح سطر]");
                            break;
                        }

                    case 9:
                        {
                            TxtSetter(TXTBackBuyDetailDescription, "[شرح سطر]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Counterpart of BTNFactorNO_Click for the Reception and Pardakht boxes. Types 10 to 20
        /// each map to exactly one box, while types 1 to 9 and the Sanad types 21 and 22 fall
        /// through without effect.
        /// </summary>
        public void BTNReceptionPardakhtNumber_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 10:
                        {
                            TxtSetter(TXTReceptionDescription, "[شماره]");
                            break;
                        }

                    case 11:
                        {
                            TxtSetter(TXTReceptionNaghdDescription, "[شماره]");
                            break;
                        }

                    case 12:
                        {
                            TxtSetter(TXTReceptionHavaleDescription, "[شماره]");
                            break;
                        }

                    case 13:
                        {
                            TxtSetter(TXTReceptionCheckDescription, "[شماره]");
                            break;
                        }

                    case 14:
                        {
                            TxtSetter(TXTReceptionEnteghalDescription, "[شماره]");
                            break;
                        }

                    case 15:
                        {
                            TxtSetter(TXTPardakhtDescription, "[شماره]");
                            break;
                        }

                    case 16:
                        {
                            TxtSetter(TXTPardakhtNaghdDescription, "[شماره]");
                            break;
                        }

                    case 17:
                        {
                            TxtSetter(TXTPardakhtHavaleDescription, "[شماره]");
                            break;
                        }

                    case 18:
                        {
                            TxtSetter(TXTPardakhtCheckSHDescription, "[شماره]");
                            break;
                        }

                    case 19:
                        {
                            TxtSetter(TXTPardakhtCheckMDescription, "[شماره]");
                            break;
                        }

                    case 20:
                        {
                            TxtSetter(TXTPardakhtEnteghalDescription, "[شماره]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same 10 to 20 mapping as BTNReceptionPardakhtNumber_Click, inserting the
        /// description token instead.
        /// </summary>
        public void BTNReceptionPardakhtDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 10:
                        {
                            TxtSetter(TXTReceptionDescription, "[شرح]");
                            break;
                        }

                    case 11:
                        {
                            TxtSetter(TXTReceptionNaghdDescription, "[شرح]");
                            break;
                        }

                    case 12:
                        {
                            TxtSetter(TXTReceptionHavaleDescription, "[شرح]");
                            break;
                        }

                    case 13:
                        {
                            TxtSetter(TXTReceptionCheckDescription, "[شرح]");
                            break;
                        }

                    case 14:
                        {
                            TxtSetter(TXTReceptionEnteghalDescription, "[شرح]");
                            break;
                        }

                    case 15:
                        {
                            TxtSetter(TXTPardakhtDescription, "[شرح]");
                            break;
                        }

                    case 16:
                        {
                            TxtSetter(TXTPardakhtNaghdDescription, "[شرح]");
                            break;
                        }

                    case 17:
                        {
                            TxtSetter(TXTPardakhtHavaleDescription, "[شرح]");
                            break;
                        }

                    case 18:
                        {
                            TxtSetter(TXTPardakhtCheckSHDescription, "[شرح]");
                            break;
                        }

                    case 19:
                        {
                            TxtSetter(TXTPardakhtCheckMDescription, "[شرح]");
                            break;
                        }

                    case 20:
                        {
                            TxtSetter(TXTPardakhtEnteghalDescription, "[شرح]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The cash-number token goes only to the two Naghd boxes, types 11 and 16; every other
        /// type leaves the boxes unchanged.
        /// </summary>
        public void BTNReceptionPardakhtNaghdiNumber_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 11:
                        {
                            TxtSetter(TXTReceptionNaghdDescription, "[شماره نقدی]");
                            break;
                        }

                    case 16:
                        {
                            TxtSetter(TXTPardakhtNaghdDescription, "[شماره نقدی]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only the two Havale boxes, types 12 and 17, receive the transfer-number token.
        /// </summary>
        public void BTNReceptionPardakhtHavaleNumber_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 12:
                        {
                            TxtSetter(TXTReceptionHavaleDescription, "[شماره حواله]");
                            break;
                        }

                    case 17:
                        {
                            TxtSetter(TXTPardakhtHavaleDescription, "[شماره حواله]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The check-number token is routed to types 10, 13, 18 and 19; any other value matches no
        /// case.
        /// </summary>
        public void BTNReceptionPardakhtCheckMNumber_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 10:
                        {
                            TxtSetter(TXTReceptionDescription, "[شماره چک]");
                            break;
                        }

                    case 13:
                        {
                            TxtSetter(TXTReceptionCheckDescription, "[شماره چک]");
                            break;
                        }

                    case 18:
                        {
                            TxtSetter(TXTPardakhtCheckSHDescription, "[شماره چک]");
                            break;
                        }

                    case 19:
                        {
                            TxtSetter(TXTPardakhtCheckMDescription, "[شماره چک]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The check-date token is limited to types 13, 18 and 19, each passing its own box to
        /// TxtSetter.
        /// </summary>
        public void BTNReceptionPardakhtCheckDate_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 13:
                        {
                            TxtSetter(TXTReceptionCheckDescription, "[تاریخ چک]");
                            break;
                        }

                    case 18:
                        {
                            TxtSetter(TXTPardakhtCheckSHDescription, "[تاریخ چک]");
                            break;
                        }

                    case 19:
                        {
                            TxtSetter(TXTPardakhtCheckMDescription, "[تاریخ چک]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The row-description token applies to all eleven Reception and Pardakht boxes, 10 through
        /// 20, the same range the number and description buttons use.
        /// </summary>
        public void BTNReceptionPardakhtRowDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 10:
                        {
                            TxtSetter(TXTReceptionDescription, "[شرح سطر]");
                            break;
                        }

                    case 11:
                        {
                            TxtSetter(TXTReceptionNaghdDescription, "[شرح سطر]");
                            break;
                        }

                    case 12:
                        {
                            TxtSetter(TXTReceptionHavaleDescription, "[شرح سطر]");
                            break;
                        }

                    case 13:
                        {
                            TxtSetter(TXTReceptionCheckDescription, "[شرح سطر]");
                            break;
                        }

                    case 14:
                        {
                            TxtSetter(TXTReceptionEnteghalDescription, "[شرح سطر]");
                            break;
                        }

                    case 15:
                        {
                            TxtSetter(TXTPardakhtDescription, "[شرح سطر]");
                            break;
                        }

                    case 16:
                        {
                            TxtSetter(TXTPardakhtNaghdDescription, "[شرح سطر]");
                            break;
                        }

                    case 17:
                        {
                            TxtSetter(TXTPardakhtHavaleDescription, "[شرح سطر]");
                            break;
                        }

                    case 18:
                        {
                            TxtSetter(TXTPardakhtCheckSHDescription, "[شرح سطر]");
                            break;
                        }

                    case 19:
                        {
                            TxtSetter(TXTPardakhtCheckMDescription, "[شرح سطر]");
                            break;
                        }

                    case 20:
                        {
                            TxtSetter(TXTPardakhtEnteghalDescription, "[شرح سطر]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The Sanad-description token goes to either Sanad box, type 21 or 22; every invoice and
        /// Reception/Pardakht type is ignored.
        /// </summary>
        public void BTNSanadDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 21:
                        {
                            TxtSetter(TXTSanadDescription, "[شرح سند]");
                            break;
                        }

                    case 22:
                        {
                            TxtSetter(TXTSanadDetailDescription, "[شرح سند]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BTNSanadRowDescription_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                // Only the Sanad detail box, type 22, takes the row token, so one comparison is
                // enough.
                if (AutoDescriptionTextType == 22)
                {
                    TxtSetter(TXTSanadDetailDescription, "[شرح سطر]");
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The Sanad-number token accepts both Sanad types, 21 and 22, matching
        /// BTNSanadDescription_Click.
        /// </summary>
        public void BTNSanadNO_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                switch (AutoDescriptionTextType)
                {
                    case 21:
                        {
                            TxtSetter(TXTSanadDescription, "[شماره سند]");
                            break;
                        }

                    case 22:
                        {
                            TxtSetter(TXTSanadDetailDescription, "[شماره سند]");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        private async void btnSaveSetting_Click(object sender, EventArgs e)
        {
            // ret collects the outcome of SetDataAsync and of any caught exception, so the finally
            // block can choose between the error report and the success message in one place.
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // The button stays disabled for the whole await so a second click cannot start an
            // overlapping save. The finally block re-enables it on every path, including the early
            // returns.
            btnSaveSetting.Enabled = false;
            try
            {
                // SetDataAsync's result is merged into ret. When it carries an error the method
                // returns at once, and the finally block still runs and shows that error.
                ret.AddReturnedValue(await SetDataAsync());
                if (ret.HasError)
                    return;
                if (ret.HasError)
                    return;
                if (ret.HasError)
                    return;
                // ReconnectToHostAsync is started on the thread pool and its task is discarded.
                // The success message and DialogResult do not wait for it, and any exception it
                // raises is not seen by this handler.
                _ = Task.Run(ReconnectToHostAsync);
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                // The exception is passed into ret so the finally block reports it through the
                // same path as a failed SetDataAsync.
                ret.AddReturnedValue(exp);
            }
            finally
            {
                btnSaveSetting.Enabled = true;
                // The form may have been closed while the save was awaited; checking IsDisposed
                // keeps the handler from showing messages for, or setting DialogResult on, a
                // disposed form.
                if (!IsDisposed)
                {
                    if (ret.HasError)
                    {
                        // Awaited so the error report finishes before the handler ends.
                        // DialogResult is left as it was in this branch, so the form is not closed
                        // by the failed save.
                        await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ثبت تنظیمات برنامه");
                    }
                    else
                    {
                        this.ShowMessage("تنظیمات با موفقیت ثبت شد");
                        // Setting DialogResult to OK ends a modal ShowDialog with that result, so
                        // on a modal form a successful save closes it right after the message.
                        DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        private async void btnDefaultProduct_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the product list in Product mode with the form's Access value; only an OK
                // result goes on to change the default product.
                var frm = new AccountingUi.Products.Product.FrmProductMain(ContextGuid,
                    PacketParser.Entities.EnProductType.Product, Access);
                if (frm.ShowDialog() != DialogResult.OK)
                    return;
                // The Guid is stored before the lookup. If GetAsync returns null or throws,
                // _defaultProductGuid already holds the new selection while the text box shows a
                // blank or the previous name.
                _defaultProductGuid = frm.SelectedGuid;
                var business = await EntityCache.Business.ProductCompactBusiness.GetAsync(ContextGuid, _defaultProductGuid);
                // A null lookup result blanks the text instead of failing, so a Guid with no
                // matching product shows as an empty box.
                if (business is not null)
                    txtDefaultProduct.Text = business.Name;
                else
                    txtDefaultProduct.Text = "";
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Clears the debit Kosorat tafsil selection. The Guid field is reset to Guid.Empty and
        /// both labels go back to their dash placeholders so the field and the labels stay in step.
        /// </summary>
        private void btnDeleteKosoratTafsilDebit_Click(object sender, EventArgs e)
        {
            try
            {
                _kosoratDebitTafsilGuid = Guid.Empty;
                // The long and short dash strings are the same placeholders used by the other
                // three delete handlers; only the field and the label pair differ.
                LBLDebitKosoratTafsil.Text = "----------------";
                LBLDebitKosorat_CodeTafsil.Text = "--";
            }
            catch (Exception exp)
            {
                // Failures in these four delete handlers go to WebErrorLog rather than Serilog,
                // which every other logging handler in this class uses.
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Same reset as the Kosorat debit handler, applied to the Ezafat debit Guid and its two
        /// labels.
        /// </summary>
        private void btnDeleteEzafatTafsilDebit_Click(object sender, EventArgs e)
        {
            try
            {
                _ezafatDebitTafsilGuid = Guid.Empty;
                LBLDebitEzafatTafsil.Text = "----------------";
                LBLDebitEzafat_CodeTafsil.Text = "--";
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Same reset for the Kosorat credit side: its Guid goes to Guid.Empty and its name and
        /// code labels go back to dashes.
        /// </summary>
        private void btnDeleteKosoratTafsilCredit_Click(object sender, EventArgs e)
        {
            try
            {
                _kosoratCreditTafsilGuid = Guid.Empty;
                LBLCreditKosoratTafsil.Text = "----------------";
                LBLCreditKosorat_CodeTafsil.Text = "--";
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Same reset for the Ezafat credit Guid and labels, completing the four debit and credit
        /// pairs.
        /// </summary>
        private void btnDeleteEzafatTafsilCredit_Click(object sender, EventArgs e)
        {
            try
            {
                _ezafatCreditTafsilGuid = Guid.Empty;
                LBLCreditEzafatTafsil.Text = "----------------";
                LBLCreditEzafat_CodeTafsil.Text = "--";
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
    }
}
