/*
 * Loads a customer record into an edit form and prepares the form's lookup lists and its grid of
 * numbers. LoadDataAsync is the entry point: it sets the validation radio buttons, fills the area,
 * title, group and visit-period lists one after another, checks permissions, and then takes one of
 * two paths. For a new record (empty Guid) it generates a code; for an existing one it copies
 * every field into the controls and shows or hides the name controls by customer type. Each async
 * loader polls until the window handle exists, then uses BeginInvoke to touch controls on the UI
 * thread. Each loader checks IsDisposed and the cancellation token before and after waits, and
 * gives up if either is set. FillTafsilNumbers runs the other way, checking the grid rows and
 * rebuilding lstTafsilNumber through SetTafsilNumber.
 */
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using AccountingUi.Assistance;
using AccountingUi.Customers.Customers.UC;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
#pragma warning disable CS1591
#nullable enable
namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerNew : CacheBaseForm
    {
        #region Properties

        /// <summary>
        /// Hides the base member. LoadDataAsync sets it to the Mobile detail only when the
        /// customer's Status is false, and to "" otherwise. LoadNumbersAsync adds it as one extra
        /// grid row when it is not empty.
        /// </summary>
        public new string? Number { get; set; }
        /// <summary>
        /// A new byte array is converted from the resource image on every read. LoadNumbersAsync
        /// uses it as the image cell value of each grid row it adds.
        /// </summary>
        public byte[]? RemoveNumberIcon => new ImageConverter()
            .ConvertTo(Properties.Resources.crossed, typeof(byte[])) as byte[];

        /// <summary>
        /// LoadDataAsync resets it to Guid.Empty on every load. Nothing in the shown code gives it
        /// another value.
        /// </summary>
        public Guid CurrentCustumerGuid { get; private set; } = Guid.Empty;

        /// <summary>
        /// True once either the base form or the _isDisposed flag reports disposal. Every
        /// background loader checks it before touching controls, because their awaits can finish
        /// after the form has closed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #endregion
        
        #region Fields

        /// <summary>
        /// The customer given to the form for editing; null means add mode. LoadImage,
        /// SetTafsilNumber and LoadNumbersAsync read Str!.Guid directly, not _currentObject.Guid.
        /// </summary>
        public EntityCache.Business.CusBusiness? Str;
        /// <summary>
        /// Set by LoadDataAsync to Str, or to a fresh CusBusiness when Str is null. The same
        /// instance is also assigned to FrmDisplay.CurrentCustomer.
        /// </summary>
        public CusBusiness? _currentObject;
        /// <summary>
        /// Assigned only on the new-record path, as a GetCopy of _currentObject taken before the
        /// code is generated.
        /// </summary>
        public CusBusiness? _originalObject;

        /// <summary>
        /// Set by LoadDataAsync to true exactly when Str is null.
        /// </summary>
        private bool _isAdd;
        private bool _isDisposed;

        /// <summary>
        /// File metadata for the face picture, stored by LoadImage. The picture is shown only when
        /// this is non-null and its Status is true.
        /// </summary>
        private FileInfoBusiness? PicFaceFileInfo;
        /// <summary>
        /// File metadata for the signature picture, filled and checked the same way as
        /// PicFaceFileInfo.
        /// </summary>
        private FileInfoBusiness? PicSignFileInfo;
        private VisitorAreaBusiness? AreaBusiness;

        #endregion

        #region Methodes

        /// <summary>
        /// Flips the panel's visibility and matches the arrow icon to the new state: a panel that
        /// becomes visible shows the up image, and a hidden one shows the down image. Exceptions
        /// are logged and swallowed.
        /// </summary>
        private void SetPanelUi(DevComponents.DotNetBar.PanelEx panel,PictureBox pic)
        {
            try
            {
                panel.Visible = !panel.Visible;
                pic.Image = panel.Visible ? Properties.Resources.up : Properties.Resources.down;
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }

        #region Keys

        /// <summary>
        /// Turns Enter into focus movement. Other keys go to the base handler unchanged. When Enter
        /// is pressed and none of New_RSTR1 to New_RSTR7 has focus, a Tab is queued and true is
        /// returned, so Enter itself is consumed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // When the current cell is in column index 2, a new row is added and two Tabs are
                // queued. Execution then continues to the checks below, so unless an RSTR box has
                // focus a third Tab is also queued.
                if (DGrid.CurrentCell?.ColumnIndex == 2)
                {
                    DGrid.Rows.Add();
                    SendKeys.Send("{Tab}");
                    SendKeys.Send("{Tab}");
                }

                // These seven text boxes get the normal Enter handling from the base form instead
                // of the Tab conversion.
                if (New_RSTR6.Focused || New_RSTR7.Focused || New_RSTR2.Focused || New_RSTR3.Focused || New_RSTR4.Focused ||
                    New_RSTR5.Focused || New_RSTR1.Focused)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                SendKeys.Send("{Tab}");
            }
            else return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }

        #endregion

        #region Temps

        /// <summary>
        /// Order matters here. The validation radios and lookup lists are set first, then the
        /// defaults and permissions, and only then is _currentObject chosen and copied into the
        /// controls. The new-record path returns early after loading the numbers, so none of the
        /// field-copy steps below run for it.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            #region Customer bargashti
            
            // Reads _currentObject before it is reassigned further down. When it is null, every
            // comparison is false and none of the three buttons is checked.
            rbtChequeBargashti_None.Checked = _currentObject?.ChequeBargashtiValidation == ReturnedState.None;
            rbtChequeBargashti_Warning.Checked = _currentObject?.ChequeBargashtiValidation == ReturnedState.Warning;
            rbtChequeBargashti_Error.Checked = _currentObject?.ChequeBargashtiValidation == ReturnedState.Error;

            #endregion

            #region Order State

            rbtOrderTime_None.Checked = _currentObject?.OrderTasvieTimeValidation == ReturnedState.None;
            rbtOrderTime_Warning.Checked = _currentObject?.OrderTasvieTimeValidation == ReturnedState.Warning;
            rbtOrderTime_Error.Checked = _currentObject?.OrderTasvieTimeValidation == ReturnedState.Error;

            #endregion

            #region Data From Visitors

            // Each loader returns once it has queued its binding with BeginInvoke, so the combo
            // boxes may be filled slightly after these awaits complete. Passing null for the area
            // means no area is preselected.
            await UpdateVisitorArea(null, token);
            await UpdateCustomerTitleAsync(token);
            await UpdateCustomerGroupAsync(token);
            await UpdateVisitPriodAsync(token);

            #endregion

            #region Default Price

            // Selects the first entry of the default price list.
            New_DefPrice.SelectedIndex = 0;

            #endregion

            #region Tax

            // Selects the first tax option.
            CmbTax.SelectedIndex = 0;
            // Save is enabled only if CanUpdateAsync allows it, and cancel only if CanDeleteAsync
            // allows it. Each check runs on a separate new CusBusiness built from ContextGuid.
            btn_sabt.Enabled = await new CusBusiness(ContextGuid).CanUpdateAsync(token);
            btn_cancel.Enabled = await new CusBusiness(ContextGuid).CanDeleteAsync(token);
            EnableControls(panel1, panel1.Controls);

            #endregion

            HelpButtonHander();
            #region Customer



            // An existing customer is edited in place; otherwise an empty business object for
            // ContextGuid is created.
            _currentObject = Str ?? new EntityCache.Business.CusBusiness(ContextGuid);
            FrmDisplay.CurrentCustomer = _currentObject;
            // Example: for a customer whose Status is true, Number becomes "", so LoadNumbersAsync
            // adds no extra row. When Status is false, the Mobile detail is taken.
            Number = !_currentObject.Status ? _currentObject.GetDet(CustomerMetaKey.Mobile) : "";
            // Clears the grid and all remark boxes so that nothing from a previous load remains.
            // For existing customers they are filled again below.
            DGrid.Rows.Clear();
            New_RSTR1.Clear();
            New_RSTR2.Clear();
            New_RSTR3.Clear();
            New_RSTR4.Clear();
            New_RSTR5.Clear();
            New_RSTR6.Clear();
            New_RSTR7.Clear();
            New_Rstr10.Clear();
            New_RSTR9.Clear();
            New_RSTR8.Clear();
            UcName_Family1.Clear();

            CurrentCustumerGuid = Guid.Empty;
            _isAdd = Str == null;

            // New-record path. The snapshot copy is taken before SetCodeAsync writes the code box.
            // The code timer is started, only the add-picture links are enabled, and the numbers
            // grid is loaded before the method returns.
            if (_currentObject.Guid == Guid.Empty)
            {
                _originalObject = _currentObject.GetCopy();
                await SetCodeAsync();
                Timer_Code.Enabled = true;
                LLDelPicFace.Enabled = false;
                LLAddPicFace.Enabled = true;
                LBLDelPicSign.Enabled = false;
                LBLADDPicSign.Enabled = true;
                await LoadNumbersAsync(token);
                return;
            }

            // The code shown is looked up asynchronously for the current system, not read from a
            // field.
            TxtCode.Text = (await _currentObject.GetCodeAsync(system, token: token)).ToString();
            txt_name.Text = _currentObject.Name;
            TXTFamily.Text = _currentObject.Family;
            UcName_Family1.Name = _currentObject.Name;
            UcName_Family1.Family = _currentObject.Family;
            TXTCodeMeli.Text = _currentObject.CodeMeli;
            TXTEghtesadiNO.Text = _currentObject.EghtesadiNo;
            TXTVisitorPercent.Text = _currentObject.BPercent.ToString("0.###");
            CHBSpecial.Checked = _currentObject.Special;
            CHTedadi.Checked = await IsMuchPriceTypeAsync();
            New_Rstr10.Text = _currentObject.GetDet(CustomerMetaKey.Fax);
            txt_address_house.Text = _currentObject.Address2;
            txt_address_work.Text = _currentObject.Address1;
            txt_zip.Text = _currentObject.Zip;
            TXTJob.Text = _currentObject.Job;

            // The type is stored once so the HoghoghiDolati block below can test it directly.
            CustomerType type = _currentObject.CustType;
            // Exactly one of the three type buttons is checked when CustType matches one of these
            // values. With another value, none of them is checked.
            RBHoghoghi_Dolati.Checked = _currentObject.CustType == CustomerType.HoghoghiDolati;
            RBHoghoghi_NODolati.Checked = _currentObject.CustType == CustomerType.HoghoghiNodolati;
            RBHaghighi.Checked = _currentObject.CustType == CustomerType.Haghighi;

            // For Haghighi customers, the separate name, family and company boxes and their labels
            // are shown and enabled. The combined UcName_Family1 control is used only for the two
            // Hoghoghi types.
            txt_name.Enabled = RBHaghighi.Checked;
            txt_name.Visible = RBHaghighi.Checked;
            txt_name.Text = _currentObject.Name;
            Label3.Visible = RBHaghighi.Checked;
            Label3.Enabled = RBHaghighi.Checked;

            TXTFamily.Enabled = RBHaghighi.Checked;
            TXTFamily.Visible = RBHaghighi.Checked;
            TXTFamily.Text = _currentObject.Family;
            Label18.Visible = RBHaghighi.Checked;
            Label18.Enabled = RBHaghighi.Checked;

            UcName_Family1.Enabled = RBHoghoghi_Dolati.Checked || RBHoghoghi_NODolati.Checked;
            UcName_Family1.Visible = RBHoghoghi_Dolati.Checked || RBHoghoghi_NODolati.Checked;
            UcName_Family1.Name = _currentObject.Name;
            // Family is cleared here and set again in the HoghoghiDolati block below when that
            // type applies.
            UcName_Family1.Family = null;

            TXTCompany.Enabled = RBHaghighi.Checked;
            TXTCompany.Visible = RBHaghighi.Checked;
            TXTCompany.Text = _currentObject.Company;
            Label48.Visible = RBHaghighi.Checked;
            Label48.Enabled = RBHaghighi.Checked;

            // The code box can be edited only in Manual mode.
            TxtCode.Enabled = SettingProperty.CustomerIdCreatedMethod == EnTafsilNumberCreatedMethod.Manual;
            // When the code is empty in Auto_AlwaysIncremental mode, the timer interval is raised
            // by 2 milliseconds.
            if (TxtCode.Text.Length == 0 && SettingProperty.CustomerIdCreatedMethod ==
                EnTafsilNumberCreatedMethod.Auto_AlwaysIncremental)
                Timer_Code.Interval += 2;
            // This condition matches RBHoghoghi_Dolati.Checked, so this block and the next one
            // both run for that type. The next block sets visibility again and its values take
            // effect.
            if (type == CustomerType.HoghoghiDolati)
            {
                UcName_Family1.Enabled = SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                UcName_Family1.Visible = SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                UcName_Family1.Name = _currentObject.Name;
                UcName_Family1.Family = _currentObject.Family;
                txt_name.Enabled = !SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                TXTFamily.Enabled = txt_name.Enabled;
                Label18.Visible = !SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                // Label3 shows one of two captions, depending on whether the name and family are
                // entered separately for this company type.
                Label3.Text = SettingProperty.CompanyGuvermentalNameAndFamilySeperately ? "نام و نام خانوادگی" :"نام شرکت";
                // Buttons are shown only when the permission checks above enabled them.
                btn_cancel.Visible = btn_cancel.Enabled;
                btn_sabt.Visible = btn_sabt.Enabled;
            }

            // For HoghoghiDolati, the setting decides whether the split name control is shown or a
            // single txt_name box. The family and company boxes and Label48 are always hidden, and
            // Label48's text is cleared.
            if (RBHoghoghi_Dolati.Checked)
            {
                UcName_Family1.Visible = SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                UcName_Family1.Enabled = SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                Label3.Visible = !SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                Label18.Visible = false;
                txt_name.Visible = !SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                txt_name.Enabled = !SettingProperty.CompanyGuvermentalNameAndFamilySeperately;
                TXTFamily.Visible = false;
                TXTCompany.Visible = false;
                TXTCompany.Enabled = false;
                Label48.Visible = false;
                Label48.Text = "";
                Label3.Text = SettingProperty.CompanyGuvermentalNameAndFamilySeperately
                    ? "نام و نام خانوادگی"
                    : "نام شرکت";
                btn_cancel.Visible = btn_cancel.Enabled;
                btn_sabt.Visible = btn_sabt.Enabled;
            }

            // Same layout rules as the block above, but driven by the non-governmental setting.
            if (RBHoghoghi_NODolati.Checked)
            {

                UcName_Family1.Visible = SettingProperty.CompanyNonGuvermentalNameAndFamilySeperately;
                UcName_Family1.Enabled = SettingProperty.CompanyNonGuvermentalNameAndFamilySeperately;
                Label3.Visible = !SettingProperty.CompanyNonGuvermentalNameAndFamilySeperately;

                
                btn_cancel.Visible = btn_cancel.Enabled;
                btn_sabt.Visible = btn_sabt.Enabled;
                Label3.Text = SettingProperty.CompanyNonGuvermentalNameAndFamilySeperately
                    ? "نام و نام خانوادگی"
                    : "نام شرکت";
                Label18.Visible = false;
                txt_name.Visible = !SettingProperty.CompanyNonGuvermentalNameAndFamilySeperately;
                txt_name.Enabled =!SettingProperty.CompanyNonGuvermentalNameAndFamilySeperately;
                TXTFamily.Visible = false;
                TXTCompany.Visible = false;
                TXTCompany.Enabled = false;
                Label48.Visible = false;
                Label48.Text = "";
            }

            // RBCust is not set anywhere in this method, so this block depends on whatever state
            // that button already has.
            if (RBCust.Checked)
            {
                txt_name.Visible = true;
                TXTFamily.Visible = false;
                TXTCompany.Visible = false;
                TXTCompany.Enabled = false;
                Label48.Visible = false;
                Label48.Text = "";
            }


            TXTUserName.Text = _currentObject.User;
            TXTPass.Text = _currentObject.Password;

            // An empty or missing BartarafTozihat detail fills the ten remark boxes with
            // placeholder prompts. Otherwise the stored text is split on ';'.
            if (_currentObject.GetDet(CustomerMetaKey.BartarafTozihat) == null || _currentObject.GetDet(CustomerMetaKey.BartarafTozihat) == "")
            {
                New_RSTR1.Text = "فرد/سازمان درخواست کننده:.............";
                New_RSTR2.Text = "تاریخ ارسال:.............";
                New_RSTR3.Text = "موضوع درخواست:.............";
                New_RSTR4.Text = "شرح درخواست:.............";
                New_RSTR5.Text = "تاریخ مذاکره:.............";
                New_RSTR6.Text = "نحوه مذاکره:.............";
                New_RSTR7.Text = "مذاکره کننده:.............";
                New_Rstr10.Text = "شماره تماس:.............";
                New_RSTR9.Text = "طرف حساب:.............";
                New_RSTR8.Text = "نتایج مذاکره:..............";
            }
            else
            {
                char[] separator = [';'];
                // At least ten parts are expected, and their order is fixed. Example:
                // "a;b;c;d;e;f;g;h;i;j" puts "a" to "g" into New_RSTR1 to New_RSTR7, "h" into
                // New_Rstr10, "i" into New_RSTR9 and "j" into New_RSTR8.
                string[] strings = _currentObject.GetDet(CustomerMetaKey.BartarafTozihat).Split(separator);
                New_RSTR1.Text = strings[0];
                New_RSTR2.Text = strings[1];
                New_RSTR3.Text = strings[2];
                New_RSTR4.Text = strings[3];
                New_RSTR5.Text = strings[4];
                New_RSTR6.Text = strings[5];
                New_RSTR7.Text = strings[6];
                New_Rstr10.Text = strings[7];
                New_RSTR9.Text = strings[8];
                New_RSTR8.Text = strings[9];
            }

            // Old images are cleared first, because LoadImage may find no picture and then leaves
            // the boxes empty.
            PIC.Image = null;
            PICSign.Image = null;
            // Not awaited, so the numbers grid can load while images are fetched. LoadImage
            // catches and logs its own exceptions.
            LoadImage(token).ConfigureAwait(false);

            await LoadNumbersAsync(token);
            #endregion
        }

        #region Face Sign

        /// <summary>
        /// Fetches the face and signature file records for Str's Guid, waits for the window handle,
        /// builds both images, and then sets them on the UI thread. It returns without doing
        /// anything for an unsaved customer (empty Guid), after disposal, or after cancellation.
        /// </summary>
        public async Task LoadImage(CancellationToken token)
        {
                 try
                        {
                            if (IsDisposed || token.IsCancellationRequested) return;
                            if (Str!.Guid == Guid.Empty) return;
                           

                            List<FileInfoBusiness>? lst_allImages = await FileInfoBusiness.GetAsync(ContextGuid,
                                Str.Guid,
                                FileManagement_Parts.CustomerPicFace
                               );
                            // SingleOrDefault gives null when no record exists. It throws when
                            // more than one exists, and the outer catch then logs the exception
                            // and no image is shown.
                            PicFaceFileInfo = lst_allImages?.SingleOrDefault();

                            lst_allImages = await FileInfoBusiness.GetAsync(ContextGuid,
                                Str.Guid,
                                FileManagement_Parts.CustomerPicSign);
                            PicSignFileInfo = lst_allImages?.SingleOrDefault();
                            
                            // BeginInvoke needs a window handle, so this polls every 100 ms until
                            // one exists, or until disposal or cancellation ends the wait.
                            while (!IsHandleCreated)
                            {
                                await Task.Delay(100);
                                if (IsDisposed || token.IsCancellationRequested) return; 
                            }

                            var picFace = await FileInfoCreator.GetImageFromFileInfo(PicFaceFileInfo);
                            var picSign = await FileInfoCreator.GetImageFromFileInfo(PicSignFileInfo);

                            if (IsDisposed || token.IsCancellationRequested) return;
                             // Runs on the UI thread. Disposal and the token are checked again
                             // because the form can close between posting the delegate and running
                             // it.
                             this.BeginInvoke(() =>
                             {
                                 try
                                 {
                                     if (IsDisposed || token.IsCancellationRequested) return;
                            
                                     if (token.IsCancellationRequested || IsDisposed) return;

                                     // An image is assigned only when its file record exists and
                                     // its Status is true.
                                     if (PicFaceFileInfo != null && PicFaceFileInfo.Status)
                                     {
                                         PIC.Image = picFace;
                                     }
                                     if (PicSignFileInfo != null && PicSignFileInfo.Status)
                                     {
                                         PICSign.Image = picSign;
                                     }
                                 }
                                 catch (Exception exception)
                                 {
                                     Log.Error(exception,"");
                                 }
                             });
                        }
                catch (Exception exception)
                {
                    Log.Error(exception,"");
                }
        }
#endregion
       

        #region Numbers

        /// <summary>
        /// Creates a TafsilNumberBusiness linked to Str's Guid and appends it to lstTafsilNumber.
        /// Errors are only logged, so the caller gets no sign that a row was dropped.
        /// </summary>
        private void SetTafsilNumber(long number, string title)
        {
            try
            {
                if (IsDisposed)
                {
                    return;

                }
                var transaction = new TafsilNumberBusiness(ContextGuid)
                {
                    TafsilGuid = Str!.Guid,
                    OriginalNumber = number,
                    Title = title
                };
                lstTafsilNumber.Add(transaction);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Rebuilds lstTafsilNumber from the grid and reports the first invalid row. Any error
        /// clears the list and returns at once, so the list holds either all valid rows or none.
        /// Rows with an empty number, or a number that is not a whole number, are skipped without
        /// an error.
        /// </summary>
        private ReturnedSaveFuncInfo FillTafsilNumbers()
        {
            ReturnedSaveFuncInfo returnVal = new ReturnedSaveFuncInfo();
            try
            {
                if (IsDisposed)
                {
                    return returnVal;
                }
                lstTafsilNumber.Clear();
                var lstTitle = new List<string?>();
                for (int i = 0; i < DGrid.RowCount; i++)
                {
                    var value = DGrid[dg_Number.Index, i].Value;
                    var title = DGrid[dg_Title.Index, i].Value?.ToString() ?? "";
                    if( value == null)
                        continue;
                    
                    if (DGrid[dg_Number.Index, i].Value == null && DGrid[dg_Title.Index,i].Value == null)
                        continue;
                    
                    // Text that cannot be parsed as a long, such as "12a45678", is skipped here
                    // without an error.
                    if (!long.TryParse(value.ToString(), out var longValue))
                        continue;
                    
                    // The length is measured on the cell text. Example: "1234567" (7 characters)
                    // fails with the message for row i + 1, while "12345678" passes.
                    if (value is { } && value.ToString()?.Length < 8)
                    {
                        returnVal.AddError(EnSystem.General, string.Format("لطفا شماره در ردیف {0} اصلاح نمایید. شماره ها حتما باید 10 رقمی باشند", i + 1));
                        lstTafsilNumber.Clear();
                        return returnVal;
                    }

                    long number = value != null ? PacketParser.Utilities.ParseToLong(value.ToString()!) : 0;
                    // A valid number with no title stops the process with an error for that row.
                    if (string.IsNullOrEmpty(title))
                    {
                        returnVal.AddError(EnSystem.General, string.Format("لطفا عنوان شماره را در ردیف {0} وارد نمایید", i + 1));
                        lstTafsilNumber.Clear();
                        return returnVal;
                    }

                    // Titles are compared with ==, so the match is exact and case-sensitive.
                    // Example: titles "Work" and "Work" on rows 1 and 2 stop at row 2, while
                    // "Work" and "work" are both accepted.
                    if (lstTitle?.Any(q => q == title) == true)
                    {
                        returnVal.AddError(EnSystem.General, string.Format("عنوان شماره در ردیف {0} تکراری می باشد", i + 1));
                        lstTafsilNumber.Clear();
                        return returnVal;
                    }
                    lstTitle.Add(title);
                    SetTafsilNumber(number, title);
                }
            }
            catch (Exception exp)
            {
                // An unexpected exception is recorded in the result as well as logged, so the
                // caller can see it.
                Log.Error(exp, "");
                returnVal.AddReturnedValue(exp);
            }
            return returnVal;
        }

        /// <summary>
        /// Loads the stored numbers for Str's Guid and the number titles, then fills the grid on
        /// the UI thread. Grid rows are added by position (row number, title, number, remove icon),
        /// so the column order must match.
        /// </summary>
        private async Task LoadNumbersAsync(CancellationToken token)
        {
            try
            {
                // Because this is a do-while loop, there is always at least a 100 ms delay, even
                // when the handle already exists.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                } while (!IsHandleCreated);

                int i = 0;
                var lstAll = await EntityCache.Business.Accounting.TafsilNumberBusiness.GetAsync(ContextGuid, Str!.Guid);
                await LoadTafsilNumberTitlesAsync();
                if (IsDisposed || token.IsCancellationRequested) return;
                this.BeginInvoke(() =>
                {
                    try
                    {
                        
                        if (token.IsCancellationRequested || IsDisposed) return;
                        
                        // The grid is rebuilt completely: the stored numbers first, then one empty
                        // row, then the Number value when it is set.
                        DGrid.Rows.Clear();
                        foreach (var tafsilNumberBusiness in lstAll)
                        {
                            DGrid.Rows.Add(i + 1,tafsilNumberBusiness.Title, tafsilNumberBusiness.OriginalNumber , RemoveNumberIcon);
                        }
                        DGrid.Rows.Add();
                        if (!string.IsNullOrEmpty(Number))
                        {
                            // The Number row has an empty title, so FillTafsilNumbers rejects it
                            // until the user enters a title.
                            DGrid.Rows.Add(i + 1, "", PacketParser.Utilities.ParseToLong(Number!), RemoveNumberIcon);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "FrnCustomer/LoadNumbers/BeginInvoke");
                    }
                });
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }
        #endregion

        #region Get Codes


        /// <summary>
        /// Sets up the code box according to the customer-code setting. Only Auto_AlwaysIncremental
        /// writes a value. Manual unlocks the box, and every other mode locks it without changing
        /// its text. Errors are logged.
        /// </summary>
        private async Task SetCodeAsync()
        {
            try
            {

                switch (SettingProperty.CustomerIdCreatedMethod)
                {
                    case EnTafsilNumberCreatedMethod.Manual:
                        TxtCode.Enabled = true;
                        break;

                    case EnTafsilNumberCreatedMethod.Auto_AlwaysIncremental:
                        // The next code is requested for the current group, or for Guid.Empty when
                        // there is no object or no group.
                        TxtCode.Text = (await CusBusiness.GetNextCodeAsync(ContextGuid, _currentObject?.GroupGuid ?? Guid.Empty))
                            .ToString();
                        TxtCode.Enabled = false;

                        break;
                    case EnTafsilNumberCreatedMethod.Auto_TiedCodeGroup:
                    case EnTafsilNumberCreatedMethod.None:
                    default:
                        TxtCode.Enabled = false;
                        break;
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        #endregion

        #region Visitor

        /// <summary>
        /// Binds the area combo box. A placeholder entry with Guid.Empty and Level 0 comes first,
        /// followed by the active areas sorted by Level from highest to lowest. selectedGuid is
        /// applied only when it has a non-empty value; both null and Guid.Empty leave the selection
        /// unchanged.
        /// </summary>
        private async Task UpdateVisitorArea(Guid? selectedGuid, CancellationToken token = default)
        {
            try
            {
                var lstVisitors = new List<VisitorAreaBusiness> { new VisitorAreaBusiness(ContextGuid) { Name = "<مسیر>", Guid = Guid.Empty, Level = 0, Status = true } };
                if (IsDisposed || token.IsCancellationRequested) return;
                var lstAll = await VisitorAreaBusiness.GetAllAsync(ContextGuid, true);
                // Only areas with Status true are kept.
                lstAll = lstAll?.Where(q => q.Status);
                lstVisitors.AddRange(lstAll!.OrderByDescending(p => p.Level));
                if (IsDisposed || token.IsCancellationRequested) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return; 
                }

                this.BeginInvoke(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        BindingSourceArea.DataSource = lstVisitors?.ToSortableBindingList();
                        // Example: a null selectedGuid gives Guid.Empty from GetValueOrDefault, so
                        // no selection is made.
                        if (selectedGuid.GetValueOrDefault() != Guid.Empty)
                        {
                            CmbArea.SelectedValue = selectedGuid;
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                });

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        #endregion

        #region Customer Title

        /// <summary>
        /// Binds the customer titles. An entry covering all titles, with Guid.Empty, is added to
        /// the list, and the whole list, placeholder included, is sorted by Name when bound. Where
        /// the placeholder appears therefore depends on that sort.
        /// </summary>
        private async Task UpdateCustomerTitleAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                var lst = (await CusTitleBusiness.GetAllAsync(ContextGuid, true))?.ToList();
                if (IsDisposed || token.IsCancellationRequested) return;
                lst!.Add(new CusTitleBusiness(ContextGuid) { Guid = Guid.Empty, Name = "[کلیه عناوین]", Status = true });
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return; 
                }

                this.BeginInvoke(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        CustomersTitleBindingSource.DataSource = lst?.OrderBy(q => q.Name).ToSortableBindingList();
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                });
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        #endregion

        #region Customer Group

        /// <summary>
        /// Binds the customer groups for the current system. A placeholder with Guid.Empty is added
        /// at the end without sorting. The selection is then set to -1, so no group is selected
        /// after loading.
        /// </summary>
        private async Task UpdateCustomerGroupAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                var lst = (await CusGroupBusiness.GetAllAsync(ContextGuid, system, true))
                   ?.ToList();
                lst?.Add(new CusGroupBusiness(ContextGuid) { Guid = Guid.Empty, Name = "[کلیه گروه ها]", Status = true });
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return; 
                }

                this.BeginInvoke(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        CoustomersgroupBindingSource.DataSource = lst;
                        cmb_group.SelectedIndex = -1;
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                });

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        #endregion

        #region Visit Period
        /// <summary>
        /// Builds the visit-period list from the enum values, leaving out None, and wraps each
        /// value in a VisitPeriodModel. The combo box is left with nothing selected.
        /// </summary>
        private async Task UpdateVisitPriodAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                var lst = new List<VisitPeriodModel>();
                foreach (EnVisitPeriod item in Enum.GetValues(typeof(EnVisitPeriod)))
                {
                    if(item == EnVisitPeriod.None)
                        continue;
                    lst.Add(new VisitPeriodModel(item));
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return; 
                }

                this.BeginInvoke(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        VisitPriodBindingSource.DataSource = lst.ToSortableBindingList();
                        cmbVisitPeriod.SelectedIndex = -1;
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                });
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        #endregion
       #endregion
      
        #endregion


        #region TempFromDesigner
        /// <summary>
        /// Container for components that need disposing along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel panel2;
        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.PanelEx pnlPublicInfo;
        internal System.Windows.Forms.ComboBox CmbArea;
        internal System.Windows.Forms.Label Label18;
        internal System.Windows.Forms.Label Label19;
        internal FormCustom.CurrencyTextBox.DateBoxFa FarsiDate1;
        internal System.Windows.Forms.PictureBox PictureBox1;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.ComboBox cmb_group;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.TextBox TxtCode;
        internal System.Windows.Forms.Label Label20;
        internal System.Windows.Forms.Label Label5;
        internal System.Windows.Forms.ComboBox CMBTitle;
        internal System.Windows.Forms.TextBox txt_name;
        internal System.Windows.Forms.TextBox TXTFamily;
        private UcButtons BTNMasir;
        private UcButtons BTNTitle;
        private UcButtons BTNGroup;
        internal System.Windows.Forms.Panel PNLSV;
        internal System.Windows.Forms.Label Label21;
        internal System.Windows.Forms.ComboBox CMBSuperViser;
        internal System.Windows.Forms.Panel PLVisitor;
        internal System.Windows.Forms.Label Label43;
        internal System.Windows.Forms.ComboBox CMBVisitor;
        private DevComponents.DotNetBar.PanelEx pnlConnection;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        private System.Windows.Forms.Label label6;
        internal System.Windows.Forms.Label lblZip;
        internal System.Windows.Forms.Label lblAdd2;
        internal System.Windows.Forms.TextBox txt_address_house;
        internal System.Windows.Forms.Label lblAdd1;
        internal System.Windows.Forms.TextBox txt_desciption;
        internal System.Windows.Forms.TextBox txt_zip;
        internal System.Windows.Forms.TextBox txt_address_work;
        internal System.Windows.Forms.Label lblDesc;
        /// <summary>
        /// The numbers grid. FillTafsilNumbers reads it, LoadNumbersAsync rebuilds it, and
        /// ProcessCmdKey adds rows to it when Enter is pressed in column index 2.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal System.Windows.Forms.TextBox New_RSTR8;
        internal System.Windows.Forms.Label Label33;
        private DevComponents.DotNetBar.Controls.Line line2;
        private UcButtons ucButtons5;
        internal System.Windows.Forms.TextBox New_RSTR6;
        internal System.Windows.Forms.Label Label31;
        internal System.Windows.Forms.TextBox New_RSTR7;
        internal System.Windows.Forms.Label label7;
        private DevComponents.DotNetBar.PanelEx pnlAccount;
        private DevComponents.DotNetBar.PanelEx panelEx5;
        private System.Windows.Forms.Label label8;
        internal System.Windows.Forms.Label Label38;
        internal System.Windows.Forms.TextBox New_RSTR5;
        internal System.Windows.Forms.Label Label39;
        internal System.Windows.Forms.TextBox New_RSTR4;
        internal System.Windows.Forms.Label Label36;
        internal System.Windows.Forms.TextBox New_RSTR3;
        internal System.Windows.Forms.Label Label35;
        internal System.Windows.Forms.TextBox New_RSTR2;
        internal System.Windows.Forms.Label Label51;
        internal System.Windows.Forms.TextBox TXTPass;
        internal System.Windows.Forms.Label Label52;
        internal System.Windows.Forms.TextBox TXTUserName;
        private DevComponents.DotNetBar.PanelEx pnlPic;
        private DevComponents.DotNetBar.PanelEx panelEx8;
        private System.Windows.Forms.Label label15;
        internal System.Windows.Forms.Label Label42;
        internal System.Windows.Forms.Label Label37;
        internal System.Windows.Forms.PictureBox PICSign;
        internal System.Windows.Forms.PictureBox PIC;
        internal System.Windows.Forms.LinkLabel LBLADDPicSign;
        internal System.Windows.Forms.LinkLabel LBLDelPicSign;
        internal System.Windows.Forms.LinkLabel LLAddPicFace;
        internal System.Windows.Forms.LinkLabel LLDelPicFace;
        private DevComponents.DotNetBar.Controls.Line line1;
        internal System.Windows.Forms.Label Label54;
        internal System.Windows.Forms.Label Label53;
        internal System.Windows.Forms.TextBox TXTEghtesadiNO;
        internal System.Windows.Forms.TextBox TXTCodeMeli;
        internal System.Windows.Forms.Label Label49;
        internal System.Windows.Forms.TextBox TXTCompany;
        internal System.Windows.Forms.Label Label48;
        internal System.Windows.Forms.TextBox TXTJob;
        private DevComponents.DotNetBar.PanelEx pnlOther;
        private DevComponents.DotNetBar.PanelEx panelEx10;
        private System.Windows.Forms.Label label16;
        internal System.Windows.Forms.Label Label50;
        internal FormCustom.CurrencyTextBox.TextBoxFa New_EtebarCheck;
        internal System.Windows.Forms.Label Label41;
        internal System.Windows.Forms.Label Label40;
        internal System.Windows.Forms.ComboBox New_DefPrice;
        internal FormCustom.CurrencyTextBox.TextBoxFa New_Etebar;
        internal System.Windows.Forms.Panel PNLVisitorPercent;
        internal System.Windows.Forms.TextBox TXTVisitorPercent;
        internal System.Windows.Forms.Label Label22;
        internal System.Windows.Forms.CheckBox CHEtebari;
        private DevComponents.DotNetBar.Controls.Line line3;
        internal FormCustom.CurrencyTextBox.DateBoxFa New_RDate5;
        internal FormCustom.CurrencyTextBox.DateBoxFa New_RDate3;
        internal FormCustom.CurrencyTextBox.DateBoxFa New_RDate4;
        internal FormCustom.CurrencyTextBox.DateBoxFa New_RDate1;
        internal FormCustom.CurrencyTextBox.DateBoxFa New_RDate2;
        internal System.Windows.Forms.CheckBox CBDate5;
        internal System.Windows.Forms.CheckBox CBDate3;
        internal System.Windows.Forms.CheckBox CBDate4;
        internal System.Windows.Forms.CheckBox CBDate1;
        internal System.Windows.Forms.CheckBox CBDate2;
        private DevComponents.DotNetBar.Controls.Line line4;
        internal System.Windows.Forms.Label label9;
        internal System.Windows.Forms.ComboBox CmbTax;
        internal System.Windows.Forms.CheckBox CHBSpecial;
        internal System.Windows.Forms.CheckBox CHTedadi;
        internal System.Windows.Forms.Label Label34;
        internal System.Windows.Forms.TextBox New_RSTR1;
        internal System.Windows.Forms.Label Label46;
        internal System.Windows.Forms.TextBox New_Rstr10;
        internal System.Windows.Forms.Label Label45;
        internal System.Windows.Forms.TextBox New_RSTR9;
        private DevComponents.DotNetBar.Controls.Line line5;
        internal System.Windows.Forms.RadioButton RBSUP;
        internal System.Windows.Forms.RadioButton RBVisitor;
        internal System.Windows.Forms.Panel PNLType;
        internal System.Windows.Forms.RadioButton RBHaghighi;
        internal System.Windows.Forms.RadioButton RBHoghoghi_Dolati;
        internal System.Windows.Forms.RadioButton RBHoghoghi_NODolati;
        internal System.Windows.Forms.RadioButton RBCust;
        private System.Windows.Forms.PictureBox picOther;
        private System.Windows.Forms.PictureBox picPic;
        private System.Windows.Forms.PictureBox picAccount;
        private System.Windows.Forms.PictureBox picConnection;
        private System.Windows.Forms.PictureBox picPublic;
        /// <summary>
        /// Its Enabled state comes from CanUpdateAsync, and for HoghoghiDolati and HoghoghiNodolati
        /// customers its Visible state follows Enabled.
        /// </summary>
        private UcButtons btn_sabt;
        /// <summary>
        /// Its Enabled state comes from CanDeleteAsync, and it follows the same visibility rule as
        /// btn_sabt.
        /// </summary>
        private UcButtons btn_cancel;
        /// <summary>
        /// Its DataSource is replaced by UpdateCustomerTitleAsync on the UI thread.
        /// </summary>
        internal System.Windows.Forms.BindingSource CustomersTitleBindingSource;
        /// <summary>
        /// Its DataSource is replaced by UpdateVisitorArea with the placeholder list of active
        /// areas.
        /// </summary>
        private System.Windows.Forms.BindingSource BindingSourceArea;
        private System.Windows.Forms.BindingSource priceTypeForDisplayBindingSource1;
        internal System.Windows.Forms.BindingSource VCustomersSUPBindingSource;
        internal System.Windows.Forms.BindingSource VCustomersVSBindingSource;
        internal System.Windows.Forms.BindingSource TafsilLevelBindingSource;
        internal System.Windows.Forms.BindingSource CoustomersgroupBindingSource;
        /// <summary>
        /// Enabled by LoadDataAsync only for a new record. For an existing record with an empty
        /// code in Auto_AlwaysIncremental mode, only its Interval is changed.
        /// </summary>
        internal System.Windows.Forms.Timer Timer_Code;
        internal System.Windows.Forms.OpenFileDialog FDFace;
        internal System.Windows.Forms.ErrorProvider ErrorProvider1;
        /// <summary>
        /// The combined name and family control. It is used instead of txt_name and TXTFamily for
        /// the Hoghoghi types when the matching setting keeps the name parts separate.
        /// </summary>
        internal UCName_Family UcName_Family1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_Radif;
        /// <summary>
        /// The title column. FillTafsilNumbers looks it up by its Index, so moving it does not
        /// break that method, but the positional rows added by LoadNumbersAsync must still match
        /// the new order.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn dg_Title;
        /// <summary>
        /// The number column. Its cells must parse as a long and be at least 8 characters long
        /// before FillTafsilNumbers accepts the row.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_Number;
        /// <summary>
        /// Each row added by LoadNumbersAsync gets RemoveNumberIcon as its value in this column.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn dg_RemoveNumber;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuAddNewNumber;
        internal System.Windows.Forms.Label label11;
        internal System.Windows.Forms.Panel panel3;
        internal System.Windows.Forms.RadioButton rbtOrderTime_Error;
        internal System.Windows.Forms.RadioButton rbtOrderTime_None;
        internal System.Windows.Forms.RadioButton rbtOrderTime_Warning;
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.RadioButton rbtChequeBargashti_Error;
        internal System.Windows.Forms.RadioButton rbtChequeBargashti_None;
        internal System.Windows.Forms.RadioButton rbtChequeBargashti_Warning;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.ComboBox cmbVisitPeriod;
        /// <summary>
        /// Receives the sortable visit-period list built by UpdateVisitPriodAsync.
        /// </summary>
        internal System.Windows.Forms.BindingSource VisitPriodBindingSource;
        internal System.Windows.Forms.Label lblVisitPriodTitle;
        internal System.Windows.Forms.NumericUpDown txtVisitPriod;
        private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
        private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
        private System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
        private System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
        private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
        #endregion
    }
}
#nullable restore
#pragma warning restore CS1591
