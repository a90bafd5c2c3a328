/*
 * Loads, edits and saves one customer record on a WinForms form, with Str as the customer being
 * edited. Async loaders read the customer's tafsil, tafsil numbers, levels, roles, metadata,
 * picture and visit links, and fill the controls; several of them use Invoke to apply the results
 * on the UI thread. SaveChangesAsync checks the name, optionally runs the SMS inquiry and sends
 * messages, then calls HandleCustomerOperationsAsync. That method branches to
 * HandleExistingCustomer or HandleNewCustomer, which write the customer, tafsil, numbers, levels
 * and metadata back through the business classes. Form fields carry state between steps:
 * _lstCalendar passes saved occasion dates from metadata loading to calendar building, and
 * _customerOperationsCompleted tells SaveChangesAsync whether to close. Location helpers fill
 * country, state, city, county and village fields from a Location table using parameterised SQL.
 */
using AccountingDal.AccountingClientModule;
using System.Threading;
using AccountingDal.Models;
using EntityCache.Business.Accounting;
using OfficeOpenXml;
using FormCustom;
using MD.PersianDateControls;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using System.Windows.Forms.VisualStyles;
using ClientHubStandard;
using EntityCache;
using EntityCache.Business.Customers;
using EntityCache.Business.Fund;
using EntityCache.Business.Global;
using AccountingDal;
using PayamakUi.MessageSystem.Validation.Numbers;
using PayamakDAL.Models.MessageSystem;
using JallaLio;
using AccountingUi.Customers.Customers.BankInfo;
using CustomControl;
using DevComponents.DotNetBar;
using Newtonsoft.Json.Linq;
using PayamakDAL.Models.MessageSystem.Models;
using PayamakUi.MessageSystem.Settings.OccasionCalendar;
using AccountingUi.Customers.Customers.UC;
using System.Threading.Tasks;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
        /// <summary>
        /// Decides which customer object to show and loads the numbers that belong to it. That is
        /// Str itself, or, when Str has no tafsil yet but a nonzero tafsilCode is set, a customer
        /// converted from the first tafsil with that code. It then hands the tafsil numbers to
        /// ucNumbers, or seeds a new entry, and finally initialises the visitor control with
        /// visitorGuid.
        /// </summary>
        private async Task LoadCustomerAsync(CancellationToken token)
        {
            var customer = Str;
            // The null check on tafsilCode guards the zero test. A code of 0 counts as no code and
            // skips the lookup, so customer stays Str.
            if (Str.TafsilGuid == Guid.Empty && tafsilCode != null && tafsilCode != 0)
            {
                var tafsilFilter = new TafsilBusiness(ContextGuid, tafsil => tafsil.Code == tafsilCode);
                var tafsilList = await TafsilBusiness.LoadEntityAsync(ContextGuid, tafsilFilter, token);

                // When several tafsils share the code, only the first one returned is converted.
                // With no match, customer remains Str.
                if (tafsilList != null && tafsilList.Any() == true)
                    customer = TafsilBusiness.ConvertToCustomer(ContextGuid, tafsilList.FirstOrDefault(), Str);
            }



            // Starts as an empty list so that a customer without a tafsil falls through to AddNew
            // below.
            var tafsilNumberBusinesses = new List<TafsilNumberBusiness>();
            if (customer.TafsilGuid != Guid.Empty)
            {


                var filter = new TafsilNumberBusiness(ContextGuid, e => e.TafsilGuid == customer.TafsilGuid);
                tafsilNumberBusinesses = await TafsilNumberBusiness.LoadEntityAsync(ContextGuid, filter, token);

                // Clearing TafsilGuid on each loaded number detaches the rows from their stored
                // tafsil before ucNumbers receives them. The lookup itself used
                // customer.TafsilGuid, which may come from the converted tafsil rather than from
                // Str.
                if (tafsilNumberBusinesses != null && tafsilNumberBusinesses.Any() == true)
                    tafsilNumberBusinesses.ForEach(e => e.TafsilGuid = Guid.Empty);

            }
            Dictionary<string, string> dic = new Dictionary<string, string>();
            MarkCheckedBoxes(ref dic);
            // Loaded numbers are handed over with Str.Guid as their owner. Otherwise AddNew seeds
            // a fresh entry for Str.Guid.
            if (tafsilNumberBusinesses != null && tafsilNumberBusinesses.Any() == true)
                await ucNumbers.InitAsync(ContextGuid, Str.Guid, tafsilNumberBusinesses, token);
            else
                await ucNumbers.AddNew(ContextGuid, Str.Guid);

            // The visitor control is initialised last, after the numbers grid has its data.
            await ucCustomerVisitor1.InitAsync(ContextGuid, visitorGuid, token);
        }

        /// <summary>
        /// Sets up CMBSuperViser according to which role radio button is checked. Then, for a saved
        /// customer that has no tafsil, it collects the tafsils and moeins referenced by its tafsil
        /// numbers and passes them to ucNumbers. It ends by setting Str.SupervisorInitSave, so Str
        /// must be assigned before this runs.
        /// </summary>
        public async Task LoadSupAsync(CancellationToken token)
        {
            // Hides the supervisor check box first; only the visitor branch shows it again.
            SetCBSupervisorVisibility(false);
            if (RBVisitor.Checked == true)
            {
                CMBSuperViser.Enabled = true;
                SetCBSupervisorVisibility(true);

                var setting = AccSettingManager.Settings;

                var supervisorRoleGuid= setting.Accounting.SupervisorRoleGuid;

                var roleFilte = new CustomerRoleBusiness(ContextGuid);

                // A configured SupervisorRoleGuid narrows the list to that single role. An unset
                // or empty guid falls back to every role carrying the Supervisor flag.
                if(supervisorRoleGuid.HasValue && supervisorRoleGuid.Value !=Guid.Empty)
                    roleFilte.Where=e=>e.Guid == supervisorRoleGuid;
                else
                    roleFilte.Where = e => e.Supervisor;

                var MarkList =await CustomerRoleBusiness.LoadEntityAsync(ContextGuid,roleFilte, token:token);

                if (MarkList != null)
                {

                    // Fetches the same roles again by their guids, this time ordered by Name, so
                    // the combo lists them alphabetically.
                    var filter = new CustomerRoleBusiness(ContextGuid, e => MarkList.Select(r1 => r1.Guid).Contains(e.Guid));
                    var marks = await CustomerRoleBusiness.LoadEntityAsync(ContextGuid, filter,token: token, orderBy:e =>e.OrderBy(q=>q.Name));

                    // DataSource is set before ValueMember and DisplayMember, and SelectedValue is
                    // set last, so the customer's saved supervisor can be matched against the
                    // bound guids. A SupervisorGuid that is not in the list matches no item.
                    CMBSuperViser.DataSource = marks;
                    CMBSuperViser.ValueMember = nameof(CustomerRoleBusiness.Guid);
                    CMBSuperViser.DisplayMember = nameof(CustomerRoleBusiness.Name);
                    CMBSuperViser.SelectedValue = Str.SupervisorGuid;

                }





            }
            else
            {
                // RBCust is reached only when RBSUP is unchecked, so in both branches the argument
                // to SetCMBGrbuoDataSouuce evaluates to false. The two branches differ only in
                // whether cmb_group is shown.
                if (RBSUP.Checked == true)
                {
                    CMBSuperViser.Enabled = false;
                    cmb_group.Visible = false;
                    SetCMBGrbuoDataSouuce(!RBSUP.Checked);
                }
                else if (RBCust.Checked == true)
                {
                    CMBSuperViser.Enabled = false;
                    cmb_group.Visible = true;
                    SetCMBGrbuoDataSouuce(RBSUP.Checked);
                }
            }


            // Runs only for a customer already saved (non-empty Guid) that is not linked to a
            // tafsil. Its tafsil numbers are found by CustomerGuid instead.
            if(Str.Guid != Guid.Empty && Str.TafsilGuid == Guid.Empty)
            {
                var getTafsilNumber = new TafsilNumberBusiness(ContextGuid, x => x.CustomerGuid == Str.Guid);

                var tafsilNumbers = await TafsilNumberBusiness.LoadEntityAsync(ContextGuid, getTafsilNumber, token);

                if (tafsilNumbers != null && tafsilNumbers.Any())
                {
                    // Numbers with a null or empty TafsilGuid are dropped before the tafsil query.
                    // For example, three numbers of which one has no tafsil give two guids.
                    var tafsilGuids = tafsilNumbers.Where(x => x.TafsilGuid != null && x.TafsilGuid != Guid.Empty).Select(x => x.TafsilGuid.Value).ToList();

                    var getTafsilFilter = new TafsilBusiness(ContextGuid, x => tafsilGuids.Contains(x.Guid));
                    var tafsils = await TafsilBusiness.LoadEntityAsync(ContextGuid, getTafsilFilter, token);

                    if (tafsils != null && tafsils.Any())
                    {
                        // Moeins are picked by the MoeinGuid of every loaded tafsil. SetChangeInfo
                        // is called only when both the tafsils and the moeins came back non-empty.
                        var moeinFilter = new MoeinBusiness(ContextGuid, x => tafsils.Select(t => t.MoeinGuid).Contains(x.Guid));
                        var moein = await MoeinBusiness.LoadEntityAsync(ContextGuid, moeinFilter, token);
                        if(moein != null && moein.Any())
                            ucNumbers.SetChangeInfo(tafsils, moein);
                    }
                }
            }

            // Set whichever branch ran above, including when nothing was loaded.
            Str.SupervisorInitSave = true;
        }

        /// <summary>
        /// Tags each level text box with its level number, using the first tafsil group that has a
        /// level referencing the GroupGuid field. When Str already has a tafsil, it then fills the
        /// boxes from the stored levels. The group list is cached in groupTafsils, so only a call
        /// that finds it null queries the database.
        /// </summary>
        public async Task LoadTafsilLevelAsync(CancellationToken token)
        {
            if (this.groupTafsils == null)
            {
                var filter = new TafsilGroupBusiness(ContextGuid);

                // nameof(Str.GroupGuid) yields the plain text GroupGuid, so the filter matches
                // groups that have a level whose FieldName is exactly that.
                filter.Where = gtafsil =>
                    gtafsil.Levels.Any(level => level.FieldName == nameof(Str.GroupGuid));

                this.groupTafsils = await TafsilGroupBusiness.LoadEntityAsync(ContextGuid, filter, token);
            }

            if (this.groupTafsils == null) return;

            // Only the first cached group's levels are used. Levels that have no matching text box
            // are skipped.
            foreach (var levelItem in this.groupTafsils[0].Levels)
            {
                TextBox textBox = FindTextBoxByLevel(levelItem.Level);
                if (textBox != null)
                {
                    textBox.Tag = levelItem.Level;
                }
            }

            // For a customer without a tafsil, the boxes keep their tags but receive no stored
            // text.
            if (this.Str.TafsilGuid != Guid.Empty)
            {
                await this.LoadSepecifiedTafsilLevelAsync(token);
            }
        }

        /// <summary>
        /// Loads the tafsil levels stored for Str.TafsilGuid and writes each LevelText into the
        /// text box found for its Level, setting the Tag again as well. A null result leaves the
        /// boxes untouched, and levels with no text box are ignored.
        /// </summary>
        public async Task LoadSepecifiedTafsilLevelAsync(CancellationToken token)
        {
            var levelFilter = new TafsilLevelBusiness(this.ContextGuid, tl => tl.TafsilGuid == this.Str.TafsilGuid);

            var tafsilLevels = await TafsilLevelBusiness.LoadEntityAsync(this.ContextGuid, levelFilter, token);

            if (tafsilLevels == null) return;

            foreach (var levelItem in tafsilLevels)
            {
                TextBox textBox = FindTextBoxByLevel(levelItem.Level);
                if (textBox != null)
                {
                    textBox.Text = levelItem.LevelText;
                    textBox.Tag = levelItem.Level;
                }
            }
        }

        /// <summary>
        /// Decodes Str.ProfileImage on a thread-pool thread and shows the result in picTakhsis and
        /// pct, keeping the raw bytes in both Tags. Missing, empty or undecodable data leaves the
        /// pictures unchanged. Decoding errors are logged, not thrown.
        /// </summary>
        public async Task LoadImage(CancellationToken token)
        {
            // Captured into a local so the background lambda reads the object Str referred to when
            // the method started.
            var imageStr = this.Str;

            if (imageStr == null)
                return;

            Bitmap bitmap = await Task.Run(() =>
            {
                byte[] imageArray = imageStr.ProfileImage;

                if (imageArray == null || imageArray.Length == 0)
                {
                    return null;
                }

                try
                {
                    using (MemoryStream ms = new MemoryStream(imageArray))
                    {
                        // A GDI+ Bitmap built from a stream needs that stream for its whole
                        // lifetime, so the decoded image is copied into a new Bitmap. The copy
                        // stays valid after both the stream and the first Bitmap are disposed.
                        using (Bitmap decoded = new Bitmap(ms))
                        {
                            return new Bitmap(decoded);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error converting byte array to Bitmap for ProfileImage.");
                    return null;
                }

            });

            if (bitmap != null)
            {
                // Both picture boxes receive the same Bitmap instance, so disposing it through
                // either control affects the other.
                picTakhsis.Image = null;
                picTakhsis.Image = bitmap;
                pct.Image = bitmap;
                // The Tags keep the original bytes. UpdateCustomerAttributes treats a non-null
                // picTakhsis.Tag as a reason to store an image.
                picTakhsis.Tag = imageStr.ProfileImage;
                pct.Tag = imageStr.ProfileImage;
            }
        }

        /// <summary>
        /// Loads the customer's metadata entries and, on the UI thread, copies each known key into
        /// its control: text fields, dates with their check boxes, visit period, branch code,
        /// bank-info controls, and the occasion-calendar list kept in _lstCalendar. The finally
        /// block completes _taskCompletionSource when one exists, so anything waiting on it is
        /// released even after an error. Errors are logged and swallowed at both levels.
        /// </summary>
        public async Task LoadMetaDataAsync(CustomerBusiness str, CancellationToken token)
        {
            try
            {
                var metaDataList = await GetCustomerMetaDataAsync(str.Guid, token);

                // Invoke blocks until the delegate has finished on the UI thread, so the awaited
                // data is applied to the controls on the thread that owns them.
                Invoke(new Action(() =>
                {
                    try
                    {
                        // A customer with no BankInfo entry still gets one empty bank-info
                        // control, so the panel offers a row to fill.
                        if (!metaDataList.Select(q => q.MetaKey).Contains(CustomerMetaKey.BankInfo))
                        {
                            var uc = new UcCustomerBankInfo { Width = 520 };
                            uc.Init(ContextGuid, null, Str.Guid);
                            uc.OnDeleteRequest += Uc_OnDeleteRequest;
                            pnlBankInfo.Controls.Add(uc);
                        }

                        foreach (var metaData in metaDataList)
                        {
                            switch (metaData.MetaKey)
                            {
                                case CustomerMetaKey.FatherName:
                                    New_RSTR1.Text = metaData.Value;
                                    break;
                                case CustomerMetaKey.BirthCertificateNumber:
                                    New_RSTR6.Text = metaData.Value;
                                    break;
                                case CustomerMetaKey.BirthCertificateLocation:
                                    New_RSTR7.Text = metaData.Value;
                                    break;
                                case CustomerMetaKey.BirthLocation:
                                    New_RSTR8.Text = metaData.Value;
                                    break;
                                case CustomerMetaKey.StoppedAdvertisingDate:
                                    New_Rstr10.Text = metaData.Value;
                                    break;
                                case CustomerMetaKey.Date1:
                                    // Each dated key ticks its check box, sets the date parsed
                                    // from the stored text and enables the picker. Keys absent
                                    // from the list leave their pickers as they were.
                                    CBDate1.Checked = true;
                                    New_RDate1.MiladiDate = PacketParser.Utilities.ParseToDate(metaData.Value, null);
                                    New_RDate1.Enabled = true;
                                    break;
                                case CustomerMetaKey.Date2:
                                    CBDate2.Checked = true;
                                    New_RDate2.MiladiDate = PacketParser.Utilities.ParseToDate(metaData.Value, null);
                                    New_RDate2.Enabled = true;
                                    break;
                                case CustomerMetaKey.BirthDate:
                                    CBDate3.Checked = true;
                                    New_RDate3.MiladiDate = PacketParser.Utilities.ParseToDate(metaData.Value, null);
                                    New_RDate3.Enabled = true;
                                    break;
                                case CustomerMetaKey.Date4:
                                    CBDate4.Checked = true;
                                    New_RDate4.MiladiDate = PacketParser.Utilities.ParseToDate(metaData.Value, null);
                                    New_RDate4.Enabled = true;
                                    break;
                                case CustomerMetaKey.Date5:
                                    CBDate5.Checked = true;
                                    New_RDate5.MiladiDate = PacketParser.Utilities.ParseToDate(metaData.Value, null);
                                    New_RDate5.Enabled = true;
                                    break;
                                case CustomerMetaKey.VisitingPeriod:
                                    // A parsed value of 0, including text that does not parse,
                                    // clears the selection with index -1. Any other number is cast
                                    // to EnVisitPeriod; for example, stored text 3 selects the
                                    // member whose value is 3.
                                    if (PacketParser.Utilities.ParseToShort(metaData.Value, 0) != 0)
                                        cmbVisitPeriod.SelectedValue = (EnVisitPeriod)PacketParser.Utilities.ParseToShort(metaData.Value, 0);
                                    else
                                        cmbVisitPeriod.SelectedIndex = -1;
                                    break;
                                case CustomerMetaKey.VisitingPeriodTo:
                                    // A blank value returns from the whole delegate, not just from
                                    // this case, so entries after it in metaDataList are not
                                    // applied; the finally block still runs. The BankInfo and
                                    // OccasionCalendar cases below behave the same way.
                                    if (string.IsNullOrEmpty(metaData.Value))
                                        return;
                                    txtVisitPriod.Value = PacketParser.Utilities.ParseToDecimal(metaData.Value, decimal.Zero);
                                    lblVisitPriodTitle.Visible = true;
                                    txtVisitPriod.Visible = true;
                                    break;
                                case CustomerMetaKey.BankInfo:
                                    if (string.IsNullOrEmpty(metaData.Value))
                                        return;
                                    // The JSON is the list written by SaveCustomerMetaDataAsync. A
                                    // null or empty list is replaced by a single entry with
                                    // BankType None, so one blank control is still shown.
                                    var bankInfos = PacketParser.Json.FromJson<List<CustomerBankInfo>>(metaData.Value);
                                    if (bankInfos == null || !bankInfos.Any())
                                    {
                                        if (bankInfos == null)
                                            bankInfos = new List<CustomerBankInfo>();
                                        bankInfos.Add(new CustomerBankInfo { BankType = EnBank.None });
                                    }
                                    // Each bank entry gets its own 520-wide control wired to
                                    // Uc_OnDeleteRequest, the same way as the blank control
                                    // created above.
                                    foreach (var bankInfo in bankInfos)
                                    {
                                        var uc = new UcCustomerBankInfo { Width = 520 };
                                        uc.Init(ContextGuid, bankInfo, Str.Guid);
                                        uc.OnDeleteRequest += Uc_OnDeleteRequest;
                                        pnlBankInfo.Controls.Add(uc);
                                    }
                                    break;
                                case CustomerMetaKey.BranchCode:
                                    txtBranchCode.Text = metaData.Value;
                                    break;
                                case CustomerMetaKey.OccasionCalendar:
                                    if (string.IsNullOrEmpty(metaData.Value))
                                        return;
                                    // LoadOccasionCalendarAsync later matches _lstCalendar by
                                    // Title to pre-fill the calendar controls.
                                    _lstCalendar = PacketParser.Json.FromJson<List<OccasionCalendarModel>>(metaData.Value);
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        // TrySetResult is used instead of SetResult, so completing an already
                        // completed source does nothing rather than throwing.
                        _taskCompletionSource?.TrySetResult(true);
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Either sets the credit text box from settings or zeroes the customer's credit fields,
        /// depending on whether Str has a visitor or a group. Amounts are formatted through
        /// Utilities.ToString with the DecimalPercent setting.
        /// </summary>
        public async Task UpdateCustomerGroupAsync(CancellationToken token)
        {
            var setting = AccSettingManager.Settings;
            var decimalPercent = setting.Accounting.DecimalPercent;
            // A visitor takes precedence over a group. When VisitorGuid is set, the group is never
            // examined and the credit box gets Sale.MaximumAmount.
            if (Str.VisitorGuid != Guid.Empty)
            {
                var visitor = new CusBusiness(ContextGuid, cus => cus.Guid == Str.VisitorGuid);
                var cusList = await CusBusiness.LoadEntityAsync(ContextGuid, visitor, token: token);

                TxtCurent.Text = Utilities.ToString(setting.Sale.MaximumAmount, decimalPercent);
            }
            else if (Str.GroupGuid != Guid.Empty && Str.GroupGuid != null)
            {


                var group = new CusGroupBusiness(ContextGuid, cusGroup => cusGroup.Guid == Str.GroupGuid);
                var cusGroups = await CusGroupBusiness.LoadEntityAsync(ContextGuid, group, token: token);

                // Only a lookup that returns exactly one group with EtebarType NotMake zeroes
                // Etebar and EtebarCheck and writes 0 into TXTPersent2; in that case TxtCurent
                // keeps its current text. No group, several groups, or any other type fall back to
                // the maximum amount.
                if (cusGroups != null && cusGroups.Count == 1 && cusGroups.FirstOrDefault().EtebarType == EtebarTypes.NotMake)
                {
                    Str.Etebar = 0;
                    Str.EtebarCheck = 0;
                    TXTPersent2.Text = "0";
                }
                else
                {
                    TxtCurent.Text = Utilities.ToString(setting.Sale.MaximumAmount, decimalPercent);
                }
            }
            else
            {
                TxtCurent.Text = Utilities.ToString(setting.Sale.MaximumAmount, decimalPercent);
            }
        }

        /// <summary>
        /// Loads Str's title. When exactly one title with EtebarType NotMake comes back, it zeroes
        /// Etebar and EtebarCheck and shows 0 in TXTPersent2, formatted with DecimalPercent. Any
        /// other result leaves the credit fields unchanged, unlike UpdateCustomerGroupAsync, which
        /// falls back to the maximum amount.
        /// </summary>
        public async Task UpdateCustomerTitleAsync(CancellationToken token)
        {
            var setting = AccSettingManager.Settings;
            if (Str.TitleGuid != Guid.Empty || Str.TitleGuid != null)
            {
                var title = new CusTitleBusiness(ContextGuid, cusTitle => cusTitle.Guid == Str.TitleGuid);
                var cusTitles = await CusTitleBusiness.LoadEntityAsync(ContextGuid, title, token: token);

                var decimalPercent = setting.Accounting.DecimalPercent;
                if (cusTitles != null && cusTitles.Count == 1 && cusTitles.FirstOrDefault().EtebarType == EtebarTypes.NotMake)
                {
                    Str.Etebar = 0;
                    Str.EtebarCheck = 0;
                    TXTPersent2.Text = Utilities.ToString(0, decimalPercent);
                }
            }
        }

        /// <summary>
        /// Hides Lstzel, Lstostan and Lstshahr when no VisitorArea row belongs to Str. When rows
        /// exist, the lists keep their current visibility.
        /// </summary>
        public async Task UpdateVisitorArea(Guid? areaGuid, CancellationToken token)
        {
            var filter = new VisitorAreaBusiness(ContextGuid, v => v.CustomerGuid == Str.Guid);
            var visitor = await VisitorAreaBusiness.LoadEntityAsync(ContextGuid, filter, token: token);

            if (visitor == null || visitor.Count == 0)
            {
                Lstzel.Visible = false;
                Lstostan.Visible = false;
                Lstshahr.Visible = false;
            }
        }

        /// <summary>
        /// Chooses which percent controls to show from the Visitor flag of Str's role. A visitor
        /// role shows PercentTrue and TXTVisitorPercent; any other role shows PercentFalse and
        /// TXTPersent2, and Lblth gets the matching translated caption. When the lookup does not
        /// return exactly one role, the visitor controls are shown.
        /// </summary>
        public async Task UpdateCustomerRoleAsync(CancellationToken token)
        {
            var setting = AccSettingManager.Settings;
            if (Str.RoleGuid != Guid.Empty || Str.RoleGuid != null)
            {
                var role = new CustomerRoleBusiness(ContextGuid, p => p.Guid == Str.RoleGuid);
                var cusRole = await CustomerRoleBusiness.LoadEntityAsync(ContextGuid, role, token: token);

                if (cusRole != null && cusRole.Count == 1)
                {
                    PercentTrue.Visible = cusRole.FirstOrDefault().Visitor;
                    PercentFalse.Visible = !cusRole.FirstOrDefault().Visitor;
                    TXTVisitorPercent.Visible = cusRole.FirstOrDefault().Visitor;
                    TXTPersent2.Visible = !cusRole.FirstOrDefault().Visitor;

                    if (!cusRole.FirstOrDefault().Visitor)
                        Lblth.Text = PacketParser.Utilities.GetTranslate("تخفیف");
                    else
                        Lblth.Text = PacketParser.Utilities.GetTranslate("بازاریابی");
                }
                else
                {
                    PercentTrue.Visible = true;
                    PercentFalse.Visible = false;
                    TXTVisitorPercent.Visible = true;
                    TXTPersent2.Visible = false;
                    Lblth.Text = PacketParser.Utilities.GetTranslate("بازاریابی");
                }


            }
        }

        /// <summary>
        /// Fills lstV with customers linked to Str through VisitorLink rows whose VisitCustomerGuid
        /// equals customerGuid. Each row shows name, family, visit period, last visit date and
        /// kind, with the customer guid in Tag. SaveVisitingCustomerMetadata reads the Tag and the
        /// third column back, so the column order matters. Errors are logged and rethrown.
        /// </summary>
        public async Task LoadVisitCustomers(Guid customerGuid, CancellationToken token)
        {
            try
            {
                var visitLinks = await VisitorLinkBusiness.LoadEntityAsync(
                    ContextGuid,
                    c => c.CustomerGuid == Str.Guid && c.VisitCustomerGuid == customerGuid,
                    token: token
                );

                // Checked before lstV is touched, so a cancelled call leaves the existing rows in
                // place.
                if (token.IsCancellationRequested)
                    return;

                // The list is cleared before the empty check, so having no links results in an
                // empty list view.
                lstV.Items.Clear();

                if (visitLinks == null || visitLinks.Count <= 0)
                    return;

                List<Guid> ids = visitLinks
                    .Select(link => link.VisitCustomerGuid)
                    .ToList();


                var visitCustomers = new CustomerBusiness(
                    ContextGuid,
                    customer => ids.Contains(customer.Guid)
                );

                var customers = await CustomerBusiness.LoadEntityAsync(
                    ContextGuid,
                    entity: visitCustomers,
                    token: token
                );

                if (token.IsCancellationRequested || customers == null || customers.Count <= 0)
                    return;

                foreach (var customer in customers)
                {
                    var item = new ListViewItem
                    {
                        Text = customer.Name,
                        Tag = customer.Guid
                    };

                    item.SubItems.Add(customer.Family);

                    var link = visitLinks.FirstOrDefault(l => l.VisitCustomerGuid == customer.Guid);
                    // VisitPriod is cast to int and converted to text by ConvertFromTotalMinutes;
                    // for example, a stored 90 is passed as 90 minutes. A customer with no
                    // matching link gets an empty cell.
                    string visitPriod = link != null
                        ? Utilities.ConvertFromTotalMinutes((int)link.VisitPriod)
                        : string.Empty;

                    item.SubItems.Add(visitPriod);
                    // A null LastVisitDate shows as an empty cell.
                    item.SubItems.Add(customer.LastVisitDate?.ToString() ?? string.Empty);
                    item.SubItems.Add(customer.Kind.GetDescription());

                    // Cancellation during the loop stops adding rows but keeps the rows already
                    // added.
                    if (!token.IsCancellationRequested)
                        lstV.Items.Add(item);
                }



            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error loading visit customers.");
                throw;
            }

        }

        /// <summary>
        /// Rebuilds pnlContent on the UI thread with one selector control for each active occasion
        /// in the Payamak settings. Each selector is pre-filled with the value saved for that title
        /// in _lstCalendar. _lstCalendar is filled by LoadMetaDataAsync, so saved dates appear only
        /// when that load has already run.
        /// </summary>
        public async Task LoadOccasionCalendarAsync(CancellationToken token)
        {
            var setting = AccSettingManager.Settings;

            Invoke(new Action(() =>
            {
                // A disposed form or a cancelled token skips everything, including the Clear.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    pnlContent.Controls.Clear();

                    // The panel is cleared before this check, so missing Payamak or
                    // OccasionCalendar settings, or an empty list, leave it empty.
                    if (setting?.Payamak?.OccasionCalendar?.Any() != true)
                        return;

                    foreach (var item in setting.Payamak.OccasionCalendar)
                    {
                        if (item.Status)
                        {
                            UcOccasionCalendarSelect uc = new UcOccasionCalendarSelect
                            {
                                Width = 248,
                                Height = 41
                            };
                            // Matching is by exact Title; an occasion with no saved entry gets a
                            // null date.
                            var date = _lstCalendar?.FirstOrDefault(q => q.Title == item.Title)?.Value;

                            // InitAsync runs on the thread pool and is not awaited, so the control
                            // is added to the panel before its initialisation finishes.
                            _ = Task.Run(() => uc.InitAsync(ContextGuid, item, date, token));
                            pnlContent.Controls.Add(uc);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }

        /// <summary>
        /// Returns the first tafsil with the given code. For code 0 or when nothing matches, it
        /// returns a TafsilBusiness constructed from Guid.Empty. ChangeCustomerCodeAsync treats a
        /// result with an empty Guid as not found.
        /// </summary>
        private async Task<EntityCache.Business.Accounting.TafsilBusiness> GetCustomerAsync(long tafsilCode, CancellationToken token = default)
        {
            if (tafsilCode == 0)
                return new TafsilBusiness(Guid.Empty);

            var tafsil = new TafsilBusiness(ContextGuid, e => e.Code == tafsilCode);

            var loaded = await TafsilBusiness.LoadEntityAsync(ContextGuid, tafsil, token);

            if (loaded == null || loaded.Count == 0)
                return new TafsilBusiness(Guid.Empty);

            return loaded.FirstOrDefault();
        }
        /// <summary>
        /// Loads tafsils by code and returns the one whose Guid equals tafsilGuid, so a matching
        /// code alone is not enough. An empty context or a zero code returns a TafsilBusiness
        /// constructed from Guid.Empty. A code with no matching guid returns a new TafsilBusiness
        /// for contextGuid carrying an IsSpecial == false filter rather than a loaded row.
        /// HandleExistingCustomer falls back to GetTafsil_V1Async when the returned Guid is empty.
        /// </summary>
        private async Task<EntityCache.Business.Accounting.TafsilBusiness> GetTafsil_V2Async(long tafsilCode, Guid contextGuid, Guid tafsilGuid, CancellationToken token = default)
        {
            // 1. Handle Invalid Arguments
            if (contextGuid == Guid.Empty || tafsilCode == 0)
                return new TafsilBusiness(Guid.Empty);

            var tafsil = new TafsilBusiness(contextGuid,
                t => t.Code == tafsilCode // Use only the simple equality check for the key filter.
            );

            List<TafsilBusiness> loaded;

            loaded = await TafsilBusiness.LoadEntityAsync(contextGuid, tafsil, token);

            if (loaded != null && loaded.Count > 0)
            {
                // For example, if code 1001 loads tafsils with guids A and B and tafsilGuid is B,
                // the second one is returned; with any other guid the fallback object below is
                // returned.
                var firstTafsil = loaded.FirstOrDefault(t =>
                    t.Guid == tafsilGuid
                );

                if (firstTafsil != null)
                {
                    return firstTafsil;
                }
            }

            return new TafsilBusiness(contextGuid, t => t.IsSpecial == false);
        }
        /// <summary>
        /// Looks up a tafsil by guid or, when no guid is given, by code. It returns the first
        /// match, or a TafsilBusiness constructed from Guid.Empty.
        /// </summary>
        private async Task<EntityCache.Business.Accounting.TafsilBusiness> GetTafsil_V1Async(long tafsilCode, Guid contextGuid, Guid tafsilGuid, CancellationToken token = default)
        {
            // A non-empty guid wins: the code is zeroed, so the filter below matches on Guid
            // alone. For example, code 1001 with guid G searches only for G, while code 1001 with
            // an empty guid searches for code 1001.
            if (tafsilGuid != Guid.Empty)
            {
                tafsilCode = 0;
            }

            if (tafsilCode == 0 && tafsilGuid == Guid.Empty)
                return new TafsilBusiness(Guid.Empty);

            // Each half of the predicate has its own zero or empty test, so a zeroed code or an
            // empty guid cannot match rows by itself.
            var tafsil = new TafsilBusiness(contextGuid, e =>
               ((tafsilCode != 0 && e.Code == tafsilCode) ||
                (tafsilGuid != Guid.Empty && e.Guid == tafsilGuid)));

            var loaded = await TafsilBusiness.LoadEntityAsync(ContextGuid, tafsil, token);

            if (loaded == null || loaded.Count == 0)
                return new TafsilBusiness(Guid.Empty);

            return loaded.FirstOrDefault();
        }

        /// <summary>
        /// Returns the first Percent row for the customer, or a PercentBusiness constructed from
        /// Guid.Empty when none exists.
        /// </summary>
        private async Task<PercentBusiness> GetPercentAsync(Guid customerGuid, CancellationToken token = default)
        {
            if (customerGuid == null)
                return new PercentBusiness(Guid.Empty);

            var percentFilter =
                new PercentBusiness(ContextGuid, e => e.CustomerGuid == customerGuid);

            var loaded = await PercentBusiness.LoadEntityAsync(ContextGuid, percentFilter, token);

            if (loaded == null || loaded.Count == 0)
                return new PercentBusiness(Guid.Empty);

            return loaded.FirstOrDefault();
        }

        /// <summary>
        /// Loads every tafsil flagged as a customer and not special. The loader's result is
        /// returned unchanged, without the empty-result handling the other helpers apply.
        /// </summary>
        private async Task<IEnumerable<TafsilBusiness>> GetAllCustomersAsync(CancellationToken token = default)
        {

            var tafsil = new TafsilBusiness(ContextGuid, e => e.IsCustomer == true && e.IsSpecial == false);

            var loaded = await TafsilBusiness.LoadEntityAsync(ContextGuid, tafsil, token);

            return loaded;
        }

        /// <summary>
        /// Returns the first moein belonging to the given tafsil group. An empty group guid or no
        /// match gives a MoeinBusiness constructed from Guid.Empty.
        /// </summary>
        private async Task<MoeinBusiness> GetCustomerGroupAsync(Guid tafsilGroupGuid, CancellationToken token = default)
        {
            if (tafsilGroupGuid == Guid.Empty)
                return new MoeinBusiness(Guid.Empty);

            var filter = new MoeinBusiness(ContextGuid, e => e.GroupGuid == tafsilGroupGuid);

            var loaded = await MoeinBusiness.LoadEntityAsync(ContextGuid, filter, token);

            if (loaded == null || loaded.Count == 0)
                return new MoeinBusiness(Guid.Empty);

            return loaded.FirstOrDefault();
        }

        /// <summary>
        /// Reads the AccSetting row for the global ConstantValueManager.ContextGuid and
        /// deserialises its JSON into AccGlobalSettings. A missing row, or deserialisation that
        /// yields null, gives a default AccGlobalSettings instead of null. As a static method, it
        /// uses the global context rather than the form's ContextGuid.
        /// </summary>
        public static async Task<AccGlobalSettings> GetAccSettingsAsync(CancellationToken token = default)
        {
            var filterBus = new AccountingSettingBusiness(ConstantValueManager.ContextGuid, x => x.Key == AccountingSettingKeys.AccSetting);

            var result = await AccountingSettingBusiness.LoadEntityAsync(ConstantValueManager.ContextGuid, filterBus, token);

            if (result == null || result.Count == 0)
                return new AccGlobalSettings();

            var setting = result.FirstOrDefault();

            return PacketParser.Json.FromJson<AccGlobalSettings>(setting.Value, "frmCustomerNewMaster") ?? new AccGlobalSettings();
        }

        /// <summary>
        /// Reset to false at the start of HandleCustomerOperationsAsync and set true only after
        /// HandleExistingCustomer or HandleNewCustomer returns. Returns from inside those two
        /// handlers still count as completed; the phone and tafsil-code checks that run before them
        /// do not.
        /// </summary>
        private bool _customerOperationsCompleted;

        #region UpdateData
        /// <summary>
        /// Entry point of the save. It requires a name, optionally runs the SMS work, and then
        /// writes the customer through HandleCustomerOperationsAsync. Exceptions are logged and
        /// rethrown to the caller.
        /// </summary>
        public async Task SaveChangesAsync()
        {
            try
            {
                // A blank or whitespace name shows a toast and stops before any SMS or database
                // work.
                if (string.IsNullOrWhiteSpace(txt_name.Text))
                {
                    ToastNotification.Show(this, "سرمایه طلائی نام!", null, 3000,
                        eToastGlowColor.Green, eToastPosition.TopCenter);
                    return;
                }
                var setting = AccSettingManager.Settings;
                // With the SMS module active, the inquiry and notification step runs before
                // saving, and a failed send below stops the save.
                if (setting.Payamak.IsActive == true)
                {
                    await HandleSmsOperationsAsync();


                    var mobileList = PhoneNumberValidator.ConvertStringToList(textBox2.Text);
                    // txt_message.Text is a format string in which {0} receives Str.Name; for
                    // example, a template reading Hello {0} becomes Hello followed by the name.
                    var message = string.Format(txt_message.Text, Str.Name);

                    if (MessagesStaticValues.NewCustomer == mobileList.FirstOrDefault())
                    {
                        // The null-conditional call yields null both when SmsInit is null and when
                        // SendMessage returns null. Either case shows the error and returns before
                        // the customer is saved.
                        if (SmsInit?.SendMessage(message, mobileList, setting.Payamak.User, setting.Payamak.Password) == null)
                        {
                            MessageBox2.Show(PacketParser.Utilities.GetTranslate("ارسال پیام با خطا مواجه شد : ابتدا لطفا مشخصات و کلمه عبور نرم افزار پیامک را به درستی وارد نمایید!"), MessageBoxIcon.Information);
                            return;
                        }
                    }
                    else
                    {
                        if (SmsInit?.SendMessage(message, mobileList, setting.Payamak.User, setting.Payamak.Password) == null)
                        {
                            MessageBox2.Show(PacketParser.Utilities.GetTranslate("ارسال پیام با خطا مواجه شد : ابتدا لطفا مشخصات و کلمه عبور نرم افزار پیامک را به درستی وارد نمایید!"), MessageBoxIcon.Information);
                            return;
                        }
                    }

                }

                // Reached only when no send failed above. Validation messages inside it return
                // early and leave _customerOperationsCompleted false.
                await HandleCustomerOperationsAsync();


                // Closes only when HandleCustomerOperationsAsync ran to its end, so a validation
                // message keeps the form open.
                if (_customerOperationsCompleted)
                    Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error saving changes asynchronously.");
                throw;
            }
        }
        /// <summary>
        /// Runs the subscriber inquiry when Payamak.Inquiry is on. For a new customer under the
        /// RecieveNoelPaket setting, it also sends SetKashfMessage or SetEhrazMessage when any
        /// inquired record has IsKashf or IsEhraz. The method returns no result, so an early return
        /// skips only the rest of this method; SaveChangesAsync continues with the save.
        /// </summary>
        private async Task HandleSmsOperationsAsync()
        {
            var setting = AccSettingManager.Settings;
            // A null Payamak section returns before any of its properties is read.
            if (setting.Payamak == null || setting.Payamak.IsActive == false)
                return;

            OperationResult<List<PacketParser.Services.WebService.Models.CustomerInformation>> inquiryCustomers = new OperationResult<List<PacketParser.Services.WebService.Models.CustomerInformation>>();
            if (setting.Payamak.Inquiry == true && setting.Payamak.IsActive == true)
            {
                long mid;
                string code = Utilities.EncryptToTripleDes(Code);
                // A new customer has no stored Mid, so one is computed through Wcf9093Client from
                // its identifiers. A saved customer reuses Mid.
                if (Str.Guid == Guid.Empty)
                    mid = await Wcf9093Client.ComputerMid(Id, CodeEqtesadi, GuidIDCode, NationalCode, Name, Family, InCustomer);
                else mid = Mid;



                var subObj = new PacketParser.Settings.Accounting.Mapping.SubscriberInquiryInformation();

                subObj.Code = code;
                subObj.NationalCode = NationalCode;
                subObj.EconomicCode = CodeEqtesadi;
                subObj.FreeZoneEconomicCode = null;
                subObj.GUID = GuidIDCode;
                subObj.OfferTitle = PacketParser.Utilities.GetTranslate("چکش برای مشترکین جدید");

                // The inquiry sends one MObject of instance type Customer. Its Code is the
                // Triple-DES-encrypted text of mid, sent together with the economic code, GUID and
                // national code.
                inquiryCustomers = await PacketParser.Services.WebService.WebServices.SubscribersInquiryAsync(new List<MObject>()
                        {
                            new()
                            {
                                InstanceType = PacketParser.Services.WebService.Models.MId.InstanceTypes.Customer,
                                Code = Utilities.EncryptToTripleDes(mid.ToString()),
                                EconomicCode = CodeEqtesadi,
                                FreeZoneEconomicCode = null,
                                GUID = GuidIDCode,
                                NationalCode = NationalCode
                            }
                        });
            }

            // Applies only to new customers, that is, when Str.Guid is empty.
            if (setting.Payamak.RecieveNoelPaket == true && Str.Guid == Guid.Empty && setting.Payamak.IsActive == true)
            {
                // Both chk_ResiveNoelPaket and chk_OK must be ticked. Otherwise WelcomeMsgError is
                // shown and the notifications below are skipped.
                if (!(chk_ResiveNoelPaket.Checked == true && chk_OK.Checked == true))
                {
                    MessageBox2.Show(setting.Payamak.WelcomeMsgError, MessageBoxIcon.Information);
                    return;
                }

                //بخشی از حساب های مشترک کشف شد
                if (inquiryCustomers?.Data.Any(cst => cst.IsKashf == true) ?? false)
                {
                    // The message goes to the numbers PhoneNumberValidator parses from
                    // Str.MobilePhone; the SendMessage results are not checked here.
                    var message = string.Format(setting.Payamak.SetKashfMessage, Str.Name);
                    SmsInit?.SendMessage(message, PhoneNumberValidator.ConvertStringToList(Str.MobilePhone), setting.Payamak.User, setting.Payamak.Password);
                }
                //بخشی از حساب های مشترک احراز شد
                if (inquiryCustomers?.Data.Any(cst => cst.IsEhraz == true) ?? false)
                {
                    var message = string.Format(setting.Payamak.SetEhrazMessage, Str.Name);
                    SmsInit?.SendMessage(message, PhoneNumberValidator.ConvertStringToList(Str.MobilePhone), setting.Payamak.User, setting.Payamak.Password);
                }
            }
        }
        /// <summary>
        /// Checks the phone input and, in customer mode, the tafsil code. It then capitalises the
        /// name, refreshes the visitor credit text, and dispatches to HandleExistingCustomer or
        /// HandleNewCustomer depending on whether Str already has a Guid.
        /// </summary>
        private async Task HandleCustomerOperationsAsync()
        {
            _customerOperationsCompleted = false;
            var phones = textBox2.Text;
            // An empty textBox2 shows a message and leaves the completion flag false, so the form
            // stays open.
            if (string.IsNullOrWhiteSpace(phones))
            {
                MessageBox2.Show(PacketParser.Utilities.GetTranslate("متاسفانه تلفن همراه در لیست ثبت نشده است!"), MessageBoxIcon2.Message);
                return;
            }

            // Settings are read fresh from the database here, not from the cached
            // AccSettingManager.Settings that the other methods use.
            var setting = await GetAccSettingsAsync();

            //اگر مشتری هست
            if (Str.VisitorGuid == Guid.Empty && setting.General.IsCustomer)
            {
                var filter = new TafsilBusiness(ContextGuid, e => e.Code == tafsilCode.Value);
                var list = await TafsilBusiness.LoadEntityAsync(ContextGuid, filter);

                // Exactly one existing tafsil with this code while adding a new customer means the
                // code is taken, and the save stops. For an existing customer the check has no
                // effect.
                if (list != null && list.Count == 1 && Str.Guid == Guid.Empty)
                {
                    MessageBox2.Show(PacketParser.Utilities.GetTranslate("کد تفصیلی معتبر نمی باشد."), MessageBoxIcon2.Message);
                    return;
                }
            }

            // For an existing customer, UpdateCustomerAttributes later overwrites Str.Name from
            // txt_name, replacing this capitalised value.
            Str.Name = PacketParser.Utilities.ToCapital(Str.Name);

            // Taken before either handler runs: new means Str.Guid is empty at this point.
            var isNewInstance = Str.Guid == Guid.Empty;
            if (Str.VisitorGuid != Guid.Empty)
            {
                // For a customer with a visitor, the credit box is refreshed from
                // GetVisitorCurrentAmountAsync. isNewInstance is passed so a new customer can
                // receive the visitor maximum from settings.
                TxtCurent.Text = (await GetVisitorCurrentAmountAsync(isNewInstance)).ToString();
            }

            if (!isNewInstance)
                await HandleExistingCustomer();
            else
                await HandleNewCustomer();

            _customerOperationsCompleted = true;
        }
        /// <summary>
        /// Saves an edited customer. It copies the form into Str, resolves its tafsil, runs the
        /// optional inquiry SMS, saves metadata, and rewrites tafsil numbers and levels. It then
        /// saves the tafsil and the customer, and handles extra info, the after-save SMS, history,
        /// the chosen validation and the visitor update. Several failure paths log and return
        /// without showing a message.
        /// </summary>
        private async Task HandleExistingCustomer()
        {
            var setting = AccSettingManager.Settings;
            // UpdateCustomerAttributes already saves Str once, before its tafsil is resolved.
            await UpdateCustomerAttributes();
            var customer = Str;

            //گرفتن تفصیل مشتری
            var customerTafsil = await GetTafsil_V2Async(tafsilCode.Value, ContextGuid, Str.TafsilGuid);
            // tafsilCodeToUse stays 0 unless the tafsil found by code and guid cannot be used. A
            // nonzero value later renames the tafsil and stores extra info on the other tafsil
            // that owns that code.
            long tafsilCodeToUse = 0;
            // No tafsil matched code and guid together, so the lookup falls back to Str's tafsil
            // guid alone and remembers tafsilCode.
            if (customerTafsil == null || customerTafsil.Guid == Guid.Empty)
            {
                customerTafsil = await GetTafsil_V1Async(0, ContextGuid, customer.TafsilGuid);
                tafsilCodeToUse = tafsilCode.Value;
            }
            else if (customerTafsil.Code != Utilities.ParseToLong(TxtCode.Text.Trim(), 0))
            {
                // The code typed in TxtCode differs from the tafsil's code, so the query looks for
                // another tafsil already using it; text that does not parse counts as 0. For
                // example, tafsil code 1001, TxtCode 1002 and another tafsil holding 1002 lead to
                // the guid-only lookup with tafsilCodeToUse = tafsilCode.
                var filter = new TafsilBusiness(customerTafsil.ContextGuid, x => x.Code == Utilities.ParseToLong(TxtCode.Text.Trim(), 0) && x.Guid != customerTafsil.Guid);
                var list = await TafsilBusiness.LoadEntityAsync(customerTafsil.ContextGuid, filter);

                if (list != null && list.Count > 0)
                {
                    tafsilCodeToUse = tafsilCode.Value;
                    customerTafsil = await GetTafsil_V1Async(0, ContextGuid, customer.TafsilGuid);


                }
            }

            // Moein and tafsil group are loaded before the tafsil is saved. They are passed to the
            // after-save SMS helper as cusGroup.
            var moeinFilter = new MoeinBusiness(ContextGuid, m => m.Guid == customerTafsil.MoeinGuid);
            var moein = await MoeinBusiness.LoadEntityAsync(ContextGuid, moeinFilter) ?? new List<MoeinBusiness>();
            var cusGroup = await TafsilGroupBusiness.LoadEntityAsync(ContextGuid,
                new TafsilGroupBusiness(ContextGuid, m => m.Guid == moein[0].GroupGuid)) ?? new List<TafsilGroupBusiness>();

            // ShowOnBoard is set after UpdateCustomerAttributes has saved Str, so it reaches the
            // database with the later SaveOrUpdateAsync calls.
            customer.ShowOnBoard = chekWeb.Checked;
            // استعلام هنگام ویرایش مشترک
            if (setting.Payamak.Inquiry == true && setting.Payamak.IsActive == true)
            {
                // The same inquiry as in HandleSmsOperationsAsync, run on edit. The mobile list
                // comes from customer.MobilePhone, which now holds both mobile fields joined by a
                // newline.
                var mobileList = PhoneNumberValidator.ConvertStringToList(customer.MobilePhone);
                string code = Utilities.EncryptToTripleDes(Code);
                long mid;

                // Str.Guid is non-empty in this method, so the stored Mid is used.
                if (Str.Guid == Guid.Empty)
                    mid = await Wcf9093Client.ComputerMid(Id, CodeEqtesadi, GuidIDCode, NationalCode, Name, Family, InCustomer);
                else mid = Mid;

                var inquiryObj = await PacketParser.Services.WebService.WebServices.SubscribersInquiryAsync(new List<MObject>()
                      {
                          new()
                          {
                              InstanceType = PacketParser.Services.WebService.Models.MId.InstanceTypes.Customer,
                              Code = Utilities.EncryptToTripleDes(mid.ToString()),
                              EconomicCode = CodeEqtesadi,
                              FreeZoneEconomicCode = null,
                              GUID = GuidIDCode,
                              NationalCode = NationalCode
                          }
                      });

                //بخشی از حساب های مشترکشف شد
                if (inquiryObj.Data.Any(cst => cst.IsKashf == true))
                {
                    var message = string.Format(setting.Payamak.SetKashfMessage, Str.Name);
                    SmsInit?.SendMessage(message, mobileList, setting.Payamak.User, setting.Payamak.Password);
                }

                //بخشی از حساب های مشترک احراز شد
                if (inquiryObj.Data.Any(cst => cst.IsEhraz == true))
                {
                    var message = string.Format(setting.Payamak.SetEhrazMessage, Str.Name);
                    SmsInit?.SendMessage(message, mobileList, setting.Payamak.User, setting.Payamak.Password);
                }
            }

            // Metadata and the visiting-customer list are saved under Str.Guid before the tafsil
            // is saved.
            await SaveCustomerMetaDataAsync();
            await SaveVisitingCustomerMetadata();

            // Tafsil numbers stored for customer.TafsilGuid are deleted before numbers are saved
            // again through ucNumbers.
            TafsilNumberBusiness.DeleteAsync(customer.TafsilGuid, ConstantValueManager.ContextGuid);

            //جدا کردن شماره های تفصیل
            var gg = ucNumbers.GetResult();
            // Each number from the grid is detached from its tafsil and assigned to Str.Guid.
            gg.ForEach(f => { f.TafsilGuid = null; f.CustomerGuid = Str.Guid; });

            // LevelList is filled from the stored levels, and then those rows are deleted.
            // ucTafsilLevel1.UpdateTafsil receives the tafsil carrying that list. An empty tafsil
            // guid gets an empty list.
            if (customerTafsil.Guid != Guid.Empty)
                customerTafsil.LevelList = await GetTafsil_Level(customerTafsil.Guid);
            else
                customerTafsil.LevelList = new List<TafsilLevelBusiness>();

            await TafsilLevelBusiness.DeleteAsync(customerTafsil.Guid);

            var tafsilLevelResult = await ucTafsilLevel1.UpdateTafsil(customerTafsil);
            // The tafsil save status picks the path: Saved and Updated each save the customer
            // next, and any other status logs u.ErrorMessage and returns.
            var u = await customerTafsil.SaveOrUpdateAsync();

            //اپدیت
            if (u.Status == OperationResultStatus.Saved)
            {
                // Str is linked to the tafsil before the customer is saved, so the stored customer
                // row carries the tafsil's guid.
                Str.TafsilGuid = customerTafsil.Guid;
                var updateCustomer = await Str.SaveOrUpdateAsync();

                //اپدیت مشتری
                if (updateCustomer.Status == OperationResultStatus.Saved || updateCustomer.Status == OperationResultStatus.Updated)
                {
                    customer.LoadMetaDataAsync = false;
                    // English forms come from Convert with fa and en and are then trimmed.
                    // FullName is name and family, each trimmed and joined by one space; for
                    // example, A and B give A B, and a missing family gives just the name.
                    customer.FamilyEN = customer.Family?.Convert("fa", "en").Trim();
                    customer.NameEN = customer.Name?.Convert("fa", "en").Trim();
                    customer.FullName = (customer.Name?.Trim() + " " + customer.Family?.Trim()).Trim();

                    // A grid with no rows gets one new entry, keyed by the English family name,
                    // before the numbers are saved.
                    if (!ucNumbers.HasDataInGrid())
                        ucNumbers.AddNew(customerTafsil.ContextGuid, customer.FamilyEN, customer.Guid);

                    ucNumbers.BCustomers_PositionChanged(true);
                    var mm = await ucNumbers.SaveAccNumber(customerTafsil.ContextGuid, customer.FamilyEN, customer.Guid);
                    // _isAdd is cleared once the numbers have been saved.
                    _isAdd = false;
                }
                else
                {
                    // When the customer save fails after the tafsil was newly saved, the tafsil's
                    // moein is deleted. The error box appears only if that delete reports Deleted;
                    // the log entry is written either way.
                    var n = await MoeinBusiness.DeleteAsync(customerTafsil.MoeinGuid);

                    if (n.Status == OperationResultStatus.Deleted)
                    {
                        MessageBox2.Show(PacketParser.Utilities.GetTranslate("بروزرسانی اطلاعات با خطای ثبت مواجه شد لطفاً جزئیات خطا در سیستم پیغام دهی نمایید."), MessageBox2Buttons.OK, MessageBox2Icon.Error);
                    }

                    Log.Error($"Error Handle Existin Customer : {u.ErrorMessage}");
                    return;
                }
            }
            else if (u.Status == OperationResultStatus.Updated)
            {
                customer.TafsilGuid = customerTafsil.Guid;
                var updateCustomer = await customer.SaveOrUpdateAsync();

                // Here too Saved or Updated continues. Any other status logs and returns.
                if (updateCustomer.Status == OperationResultStatus.Saved || updateCustomer.Status == OperationResultStatus.Updated)
                {
                    customer.LoadMetaDataAsync = false;
                    customer.FamilyEN = customer.Family?.Convert("fa", "en").Trim();
                    customer.NameEN = customer.Name?.Convert("fa", "en").Trim();

                    customer.FullName = (customer.Name?.Trim() + " " + customer.Family?.Trim()).Trim();

                    if (!ucNumbers.HasDataInGrid())
                        ucNumbers.AddNew(customerTafsil.ContextGuid, customer.FamilyEN, customer.Guid);

                    ucNumbers.BCustomers_PositionChanged(true);

                    // Unlike the Saved path, which passes FamilyEN, this number save passes the
                    // form's Name property.
                    var mm = await ucNumbers.SaveAccNumber(customerTafsil.ContextGuid, Name, customer.Guid);

                    // The tafsil name is the code followed by the English family name. For
                    // example, 1001 and "X" give "1001 X". With tafsilCodeToUse at 0 the tafsil's
                    // own code is used.
                    customerTafsil.Name = (tafsilCodeToUse != 0 ? tafsilCodeToUse : customerTafsil.Code) + " " + customer.FamilyEN;
                    var u2 = await customerTafsil.SaveOrUpdateAsync();
                }
                else
                {
                    // When the customer save fails, the tafsil is saved once more and the error
                    // from that result is logged.
                    var n = await customerTafsil.SaveOrUpdateAsync();

                    Log.Error($"Error Handle Existin Customer And Update Tafsil : {n.ErrorMessage}");
                    return;
                }
            }
            else
            {
                Log.Error($"Error Handle Existin Customer And Updated Customer : {u.ErrorMessage}");
                return;
            }

            // Runs only when tafsil resolution above chose tafsilCode. The info record is written
            // to the other tafsil that owns that code, using that tafsil's name.
            if (tafsilCodeToUse != 0)
            {
                var filter = new TafsilBusiness(customerTafsil.ContextGuid, x => x.Code == tafsilCodeToUse && x.Guid != customerTafsil.Guid);
                var list = await TafsilBusiness.LoadEntityAsync(customerTafsil.ContextGuid, filter);

                if (list != null && list.Count > 0)
                {
                    var tafsil = list.FirstOrDefault();
                    // Null or whitespace HTML is stored as an empty string.
                    var htm = (string)htmlEditor1.Value;
                    if (string.IsNullOrWhiteSpace(htm))
                        htm = "";

                    // Category is the selected value cast to decimal and converted to text, or 0
                    // when nothing is selected. City, Country and Province stay null when their
                    // lookup objects are null.
                    var infoObj = new EntityCache.Business.CustomerTafsilInfo
                    {
                        Category = cmbCategory.SelectedIndex >= 0 ? ((decimal)cmbCategory.SelectedValue).ToString() : "0",
                        Email = New_RSTR9.Value?.Trim(),
                        Gender = RBMale.Checked ? PacketParser.Entities.Gender.Male : PacketParser.Entities.Gender.Female,
                        Icon = picTakhsisAll.Image != null ? Utilities.ImageToByteArray(picTakhsisAll.Image) : null,
                        LinkedInAccount = TXTlinkedin.Text,
                        LoginEmail = textBoxX1.Text,
                        LoginPassword = textBoxX2.Text,
                        TelegramAccount = textBoxX5.Text,
                        WhatsAppAccount = textBoxX6.Text,
                        Telephone = txtPhone.Text.Trim(),
                        Website = txt_link.Text.Trim(),
                        ZipCode = txt_zip.Value.Trim(),
                        City = _cityTxt?.CodeCity.ToString(),
                        Country = _countryTxt?.CodeCountry.ToString(),
                        Description = txt_desciption.Text,
                        IsCustomerUpdate = true,
                        Name = tafsil.Name,
                        Province = _provinceTxt?.CodeProvince.ToString(),
                        CustomerTafsilGuid = customerTafsil.Guid,
                        ReadOnline = chPanel.Checked,
                        ShowToCustomer = cb_Save.Checked,
                        SortNumber = 0,
                        HtmlText = htm
                    };

                    //اضافه کردن اطلاعات تفصیل
                    var t = await tafsil.SaveCustomerTafsilInfo(infoObj);
                }
            }


            // Moein and group are loaded again after the save, so cusGroup holds the group from
            // before it and cusGroup1 the group from after it; both go to
            // CustomerSendSmsAfterSaveChange.
            var moein1 = await MoeinBusiness.LoadEntityAsync(ContextGuid, new MoeinBusiness(ContextGuid) { Where = m => m.Guid == customerTafsil.MoeinGuid }) ?? new List<MoeinBusiness>();
            var cusGroup1 = await TafsilGroupBusiness.LoadEntityAsync(ContextGuid, new TafsilGroupBusiness(ContextGuid) { Where = m => m.Guid == moein1[0].GroupGuid }) ?? new List<TafsilGroupBusiness>();

            // No SMS is attempted when the mobile field is empty.
            if (!string.IsNullOrWhiteSpace(Str.MobilePhone))
            {
                await SmsInit.CustomerSendSmsAfterSaveChange(setting, Str.Name, Str.MobilePhone, cusGroup, cusGroup1, CurrentContextGuid, CurrentActiveBranchGuid);
            }

            // After the save, the three picture boxes are emptied.
            if (picTakhsis.Image != null)
            {
                picTakhsisAll.Image = null;
                picTakhsis.Image = null;
                pct.Image = null;

                GC.SuppressFinalize(this);
                GC.WaitForPendingFinalizers();
            }
            // customerArgument pairs the saved Str with its tafsil; the steps below read the
            // customer from it.
            customerArgument = new CustomerArgument(Str, customerTafsil);


            // History is written only for a customer that has a Guid.
            if (customerArgument.CustomerBusiness != null && customerArgument.CustomerBusiness.Guid != Guid.Empty)
                await customerArgument.CustomerBusiness.SetHistory(ConstantValueManager.ContextGuid, customerArgument.CustomerBusiness.Guid);

            //چک معتبر بودن چک ها دراشخاص بعد از ویرایش
            if (rbtChequeValidation.Checked)
            {
                // Only one validation option takes effect per save. The cheque and order-time
                // options each return after their message, so the settings option,
                // UpdateTafsilsInCustomer and UpdateVisitor run only when neither of them is
                // checked.
                var outputValidation = await ValidateCheques(customerArgument.CustomerBusiness.Guid, customerArgument.CustomerBusiness.TafsilGuid, ConstantValueManager.MainDatabaseGuid);
                if (outputValidation.Type == PacketParser.Entities.MessageType2.Error)
                {
                    // An error result stores the failure and its message on the customer.
                    // Otherwise SetReceiveCheckValidation is called with its defaults.
                    await customerArgument.CustomerBusiness.SetReceiveCheckValidation(ConstantValueManager.ContextGuid, false, outputValidation.Message);
                    MessageBox2.Show(outputValidation.Message, MessageBox2Icon.Error, MessageBox2Buttons.OK);
                    return;
                }
                else
                {
                    await customerArgument.CustomerBusiness.SetReceiveCheckValidation(ConstantValueManager.ContextGuid);
                    MessageBox2.Show(outputValidation.Message, MessageBox2Icon.Information, MessageBox2Buttons.OK);
                    return;
                }

            }
            //چک معتبر بودن تاریخ ثبت سفارش در شخص
            if (rbtOrderTimeValidation.Checked)
            {
                // Order validation uses the four name fields of the saved customer.
                var outputValidation = await ValidateOrders(customerArgument.CustomerBusiness.Name, customerArgument.CustomerBusiness.Family, customerArgument.CustomerBusiness.NameEN, customerArgument.CustomerBusiness.FamilyEN);
                if (outputValidation.Type == PacketParser.Entities.MessageType2.Error)
                {
                    await customerArgument.CustomerBusiness.SetOrderTasvieTimeValidation(ConstantValueManager.ContextGuid, false, outputValidation.Message);
                    MessageBox2.Show(outputValidation.Message, MessageBox2Icon.Error, MessageBox2Buttons.OK);
                    return;
                }
                else
                {
                    MessageBox2.Show(outputValidation.Message, MessageBox2Icon.Information, MessageBox2Buttons.OK);
                    await customerArgument.CustomerBusiness.SetOrderTasvieTimeValidation(ConstantValueManager.ContextGuid);
                    return;
                }
            }

            //چک معتبر بودن تاریخ ثبت سفارش در تنظیمات
            if (rbtOrderValidationSettings.Checked)
            {
                // Blank hour and day boxes are set to 0 before Int32.Parse. For example, a blank
                // hour and a day of 3 pass 0 and 3.
                if (string.IsNullOrWhiteSpace(TXTValidationOrderByHour.Text))
                    TXTValidationOrderByHour.Text = "0";

                if (string.IsNullOrWhiteSpace(TXTValidationOrderByDay.Text))
                    TXTValidationOrderByDay.Text = "0";

                await customerArgument.CustomerBusiness.SetSettingsOrderTasvieTimeValidation(ConstantValueManager.ContextGuid,
                    Int32.Parse(TXTValidationOrderByHour.Text), Int32.Parse(TXTValidationOrderByDay.Text));
            }

            // Reached only when neither returning validation option is checked.
            await customerArgument.CustomerBusiness.UpdateTafsilsInCustomer();


            // The visitor update is the final step, after the tafsils are synced into the
            // customer.
            UpdateVisitor();
        }
        /// <summary>
        /// Creates a new customer after a yes/no confirmation. It builds a customer tafsil under
        /// the moein named by Accounting.CustomerGuid, saves category, numbers and Str, adds extra
        /// info, and records the visitor percent. Answering No saves nothing, yet
        /// HandleCustomerOperationsAsync still marks the operation completed and the form closes.
        /// </summary>
        private async Task HandleNewCustomer()
        {
            var setting = AccSettingManager.Settings;
            if (MessageBox2.Show(PacketParser.Utilities.GetTranslate("سرمایه طلائی پس از افزودن مشخصات مشترک خود با موفقیت ثبت شد. قصد ورود اطلاعات تکمیلی جهت کیف پول و فعال سازی حساب مشترک (اشتراک) دارید؟ "),
             MessageBox2Icon.Question2, MessageBox2Buttons.YesNo) == DialogResult.Yes)
            {
                if (txt_link.Text != "")
                {
                    if (txt_link.Text.Trim().ToLower().IndexOf("www.") != 0)
                    {
                        if (txt_link.Text.Trim().ToLower().IndexOf("http://") != 0)
                        {
                            txt_link.Text = "www." + txt_link.Text.Trim();
                        }
                        else
                        {
                            txt_link.Text = txt_link.Text.Trim().Replace("http://", "www.");
                        }
                    }
                }

                // The parent moein is the one configured as Accounting.CustomerGuid; the new
                // customer tafsil is created under it.
                var moenisFilter = new MoeinBusiness(ContextGuid, e => e.Guid == setting.Accounting.CustomerGuid);
                var moenis = await MoeinBusiness.LoadEntityAsync(ContextGuid, moenisFilter);

                var moeinBus = moenis.FirstOrDefault();

                // The tafsil name is tafsilCode, a space, then the capitalised New_RSTR1 value.
                // The same code is passed to code as an int.
                var tafsilBus = new TafsilBusiness(
                  contextGuid: ContextGuid,
                  moeinGuid: moeinBus.Guid,
                  name: tafsilCode + " " + PacketParser.Utilities.ToCapital(New_RSTR1.Value),
                  code: (int?)tafsilCode,
                  isCustomer: true,
                  mobile: txt_mob1.Value?.Trim() ?? "",
                  phone: txtPhone.Text.Trim(),
                  webSite: txt_link.Text.Trim(),
                  address: txt_address_house.Text.Trim(),
                  address2: txt_address_work.Text.Trim(),
                  zipCode: txt_zip.Value.Trim(),
                  icon: null,
                  hasReceiveCheck: false,
                  isStockRoom: false,
                  orgGuidIcon: "",
                  orgBoardAutoLogin: false,
                  orgAdBoardAutoLogin: false,
                  vznTypes: 0
                  );

                if (picTakhsis.Image != null)
                {
                    var aspectImg = picTakhsis.Image.ResizeImage(1, 1);
                    // The icon is the picture after ResizeImage(1, 1), converted to bytes.
                    tafsilBus.Icon = Utilities.ImageToByteArray(aspectImg);
                }

                tafsilBus.FamilyEN = New_RSTR2.Value?.Trim().Convert("fa", "en");
                tafsilBus.NameEN = New_RSTR1.Value?.Trim().Convert("fa", "en");


                // Random.Next excludes its upper bound, so PublicCode falls between 1111 and 9998.
                // The seed is the current millisecond, a value from 0 to 999.
                tafsilBus.PublicCode = new Random(DateTime.Now.Millisecond).Next(1111, 9999);

                // The category row is filtered by the new tafsil's guid. Its GroupGuid comes from
                // parsing the text of VznNo as VznTypes.
                var tafsilCategory = new TafsilTafsilGroupBusiness(ContextGuid, p => p.TafsilGuid == tafsilBus.Guid);

                tafsilCategory.GroupGuid = (PacketParser.Utilities.ParseToEnum<AccountingDal.AccountingClientModule.Models.VznTypes>(tafsilBus.VznNo.ToString()));

                tafsilCategory.CodeCategory = null;
                Str.IsActive = true;
                // Unlike UpdateCustomerAttributes, this chain has no Import case. When no radio
                // button is checked it falls back to Haghighi.
                Str.CustType = RBHaghighi.Checked ? PacketParser.Entities.CustomerType.Haghighi :
                                RBHoghoghi_NODolati.Checked ? PacketParser.Entities.CustomerType.HoghoghiNODolati :
                                RBHoghoghi_Dolati.Checked == true ? PacketParser.Entities.CustomerType.HoghoghiDolati :
                                 PacketParser.Entities.CustomerType.Haghighi;

                // A CmbTax index outside 0 to 2 leaves TaxType as it was, whereas
                // UpdateCustomerAttributes maps such an index to Delayed.
                switch (CmbTax.SelectedIndex)
                {
                    case 0: Str.TaxType = PacketParser.Entities.TypeTax.Delayed; break;
                    case 1: Str.TaxType = PacketParser.Entities.TypeTax.Permitted; break;
                    case 2: Str.TaxType = PacketParser.Entities.TypeTax.Does_not_exist; break;
                }

                Str.TafsilGuid = tafsilBus.Guid;
                Str.ShowOnBoard = chekWeb.Checked;

                // An image already on Str is kept; the picture box is used only when ImageProduct
                // is null or empty.
                if (!(Str.ImageProduct?.Length > 0))
                    Str.ImageProduct = picTakhsis.Image != null ? Utilities.ImageToByteArray(picTakhsis.Image) : null;


                Str.LoadMetaDataAsync = false;
                // The category is saved only when its Guid is set.
                if (tafsilCategory.Guid != Guid.Empty)
                    _ = await tafsilCategory.SaveOrUpdateAsync();

                // Numbers are saved against the new tafsil with no customer guid, unlike
                // HandleExistingCustomer, which attaches them to the customer.
                await ucNumbers.SaveAccNumber(tafsilBus.ContextGuid, tafsilBus.FamilyEN, customerGuid: null, tafsilGuid: tafsilBus.Guid);

                // Str is saved before and after SaveDataForCustomer and UpdateCustomerTempList,
                // with TafsilGuid set again before the second save.
                _ = await Str.SaveOrUpdateAsync();

                //افزودن اطلاعات تکمیلی تفصیل
                SaveDataForCustomer(tafsilBus, Str);

                // Runs only when InCustomer is non-null and has a non-empty guid.
                if ((InCustomer != null) && (InCustomer?.Guid != Guid.Empty))
                {
                    await UpdateCustomerTempList();
                }
                Str.TafsilGuid = tafsilBus.Guid;
                _ = await Str.SaveOrUpdateAsync();

                Str.LoadMetaDataAsync = false;

                // Registers the tafsil guid in the main database identified by
                // ConstantValueManager.MainDatabaseGuid.
                await tafsilBus.CreateTafsilGuidForMainDatabase(ConstantValueManager.MainDatabaseGuid.ToString());

                string htm = "";
                var infoObj = new EntityCache.Business.CustomerTafsilInfo
                {
                    Category = cmbCategory.SelectedIndex >= 0 ? ((decimal)cmbCategory.SelectedValue).ToString() : "0",
                    Email = New_RSTR9.Value?.Trim(),
                    Gender = RBMale.Checked ? PacketParser.Entities.Gender.Male : PacketParser.Entities.Gender.Female,
                    Icon = picTakhsisAll.Image != null ? Utilities.ImageToByteArray(picTakhsisAll.Image) : null,
                    LinkedInAccount = TXTlinkedin.Text,
                    LoginEmail = textBoxX1.Text,
                    LoginPassword = textBoxX2.Text,
                    TelegramAccount = textBoxX5.Text,
                    WhatsAppAccount = textBoxX6.Text,
                    Telephone = txtPhone.Text.Trim(),
                    Website = txt_link.Text.Trim(),
                    ZipCode = txt_zip.Value.Trim(),
                    City = _cityTxt?.CodeCity.ToString(),
                    Country = _countryTxt?.CodeCountry.ToString(),
                    Description = txt_desciption.Text,
                    IsCustomerUpdate = true,
                    Name = tafsilBus.Name,
                    Province = _provinceTxt?.CodeProvince.ToString(),
                    CustomerTafsilGuid = tafsilBus.Guid,
                    ReadOnline = chPanel.Checked,
                    ShowToCustomer = cb_Save.Checked,
                    SortNumber = 0,
                    HtmlText = htm,
                };
                // The info starts with empty HTML and takes the editor's text only when it is
                // non-blank.
                if (htmlEditor1.Value != null && string.IsNullOrWhiteSpace((string)htmlEditor1.Value) == false)
                    infoObj.HtmlText = (string)htmlEditor1.Value;
                await tafsilBus.SaveCustomerTafsilInfo(infoObj);
                customerArgument = new CustomerArgument(Str, tafsilBus);
                await SaveVisitingCustomerMetadata();

                //ثبت درصد ویزیتوری مشترک جدید
                var percentFilter = new PercentBusiness(ContextGuid);

                // The percent row is tied to the saved customer. Formoul and Percent both receive
                // TXTVisitorPercent with % and spaces removed; for example, 12.5 % gives 12.5, and
                // text that does not parse gives 0.
                percentFilter.CustomerGuid = customerArgument.CustomerBusiness.Guid;
                percentFilter.Formoul =
                    Utilities.ParseToDecimal(TXTVisitorPercent.Text.Replace("%", "").Trim(), decimal.Zero);
                percentFilter.Percent =
                    Utilities.ParseToDecimal(TXTVisitorPercent.Text.Replace("%", "").Trim(), decimal.Zero);
                percentFilter.StopCalculate = false;

                var u = await percentFilter.SaveOrUpdateAsync();
            } // in if making permanent customer
        }
        /// <summary>
        /// Builds one metadata record for each field under Str.Guid and saves the records one after
        /// another. BankInfo is written on every call, while OccasionCalendar is written only when
        /// at least one occasion value was entered.
        /// </summary>
        private async Task SaveCustomerMetaDataAsync()
        {
            var metaSaveList = new List<CustomerMetaDataBusiness>();

            var descriptionValue = txt_desciption.Text;
            // The description is prefixed with the current local time as yyyy/MM/dd HH:mm in
            // brackets, a dash and the logged-in user name, followed by a newline and the typed
            // text.
            descriptionValue = $"[{DateTime.Now:yyyy/MM/dd HH:mm}] - {ConstantValueManager.AccLoginInfo.UserName}" + Environment.NewLine + descriptionValue;

            #region نام پدر و ...

            #region نام پدر

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.FatherName)
            {
                Value = New_RSTR1.Text
            });
            #endregion
            #region شماره شناسنامه

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.BirthCertificateNumber)
            {
                Value = New_RSTR6.Text
            });
            #endregion
            #region محل صدور شناسنامه

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.BirthCertificateLocation)
            {
                Value = New_RSTR7.Text
            });
            #endregion
            #region تاریخ تولد

            // BirthDate is stored as yyyy/MM/dd text from the Miladi value, regardless of whether
            // CBDate3 is ticked.
            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.BirthDate)
            {
                Value = New_RDate3.MiladiDate.ToString("yyyy/MM/dd")
            });
            #endregion
            #region محل تولد

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.BirthLocation)
            {
                Value = New_RSTR8.Text
            });
            #endregion
            #region تاریخ توقف تبلیغات

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.StoppedAdvertisingDate)
            {
                Value = New_Rstr10.Text
            });
            #endregion
            #region نام کاربری

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.UserName)
            {
                Value = TXTUserName.Text
            });
            #endregion
            #region توضیحات

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.Description)
            {
                Value = descriptionValue
            });
            #endregion
            #region  دوره ویزیت

            // The period is stored as the text of the EnVisitPeriod member.
            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.VisitingPeriod)
            {
                Value = ((EnVisitPeriod)cmbVisitPeriod.SelectedValue).ToString()
            });
            #endregion
            #region مدت دوره ویزیت

            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.VisitingPeriodTo)
            {
                Value = txtVisitPriod.Value.ToString()
            });
            #endregion
            #region چندگانه بودن حساب بانکی
            // Only bank controls with at least one of PanNo, AccNo, ShebaNo or CardNo filled are
            // kept. When none qualify, the serialised JSON is an empty array.
            var bankInfoObjects = pnlBankInfo.Controls.OfType<UcCustomerBankInfo>()
                                                .Select(p => p.GetResult())
                                                .Where(p => !string.IsNullOrWhiteSpace(p.PanNo) || !string.IsNullOrWhiteSpace(p.AccNo) || !string.IsNullOrWhiteSpace(p.ShebaNo) || !string.IsNullOrWhiteSpace(p.CardNo));

            var metaDataBusiness = new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.BankInfo);

            string serializedBankInfo = Newtonsoft.Json.JsonConvert.SerializeObject(bankInfoObjects);

            metaDataBusiness.Value = serializedBankInfo;

            metaSaveList.Add(metaDataBusiness);
            #endregion
            #region کد شعبه
            metaSaveList.Add(new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.BranchCode)
            {
                Value = txtBranchCode.Value
            });
            #endregion
            #region تقویم مناسبت ها
            // Only active occasions whose Title appears in NewCustomerOccasion are read back from
            // their panel controls.
            var forms = AccSettingManager.Settings.Payamak.OccasionCalendar.Where(q => q.Status).ToList();

            List<OccasionCalendarModel> lstCalendar = new List<OccasionCalendarModel>();

            foreach (var item in forms)
            {
                if (MessagesStaticValues.NewCustomerOccasion.Contains(item.Title))
                {
                    try
                    {
                        var newTxt = new NewTextbox();
                        // The control is matched by its info Title, the same key
                        // LoadOccasionCalendarAsync used when adding it.
                        var uc = pnlContent.Controls.OfType<UcOccasionCalendarSelect>().FirstOrDefault(q => q.info?.Title == item.Title);

                        if (uc != null)
                        {
                            // SetInfo writes the chosen value into newTxt; empty values are
                            // skipped.
                            uc.SetInfo(ref newTxt);

                            if (newTxt.Value.IsNotNullOrEmpty())
                            {
                                OccasionCalendarModel model = new OccasionCalendarModel
                                {
                                    Title = item.Title,
                                    Value = newTxt.Value
                                };

                                lstCalendar.Add(model);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one occasion is logged, and the loop continues with the
                        // next one.
                        Log.Error(ex, "");
                    }
                }
            }
            if (lstCalendar.Count > 0)
            {
                var metaData = new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.OccasionCalendar)
                {
                    Value = PacketParser.Json.ToJson(lstCalendar, "UpdateData")
                };
                metaSaveList.Add(metaData);
            }
            #endregion
        #endregion

            // Saves are awaited one at a time, so an exception leaves the remaining records
            // unsaved.
            foreach (var metaData in metaSaveList)
                await metaData.SaveAsync();
        }

        /// <summary>
        /// Serialises lstV into CusVisitingCustomerMetadata, with one item per row built from the
        /// Tag guid and the third column. The result is compressed with ZipString and saved under
        /// the VisitingCustomers key. Errors are logged and rethrown.
        /// </summary>
        private async Task SaveVisitingCustomerMetadata()
        {
            try
            {
                // The third column is the visit period placed there by LoadVisitCustomers. Every
                // Tag must be a Guid for the cast to succeed.
                var visitingCustomerMetadata = new CusVisitingCustomerMetadata
                {
                    ListV = lstV.Items.Cast<ListViewItem>().Select(item => new CusVisitingCustomerItem((Guid)item.Tag, item.SubItems[2].Text)).ToList()
                };

                var metaDataBusiness = new CustomerMetaDataBusiness(ConstantValueManager.ContextGuid, Str.Guid, CustomerMetaKey.VisitingCustomers)
                {
                    Value = Utilities.ZipString(visitingCustomerMetadata.Serialize())
                };

                await metaDataBusiness.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error saving visiting customer metadata.");
                throw;
            }
        }
        /// <summary>
        /// Copies each editable field of the form into Str and saves it once at the end.
        /// </summary>
        private async Task UpdateCustomerAttributes()
        {
            Str.Name = txt_name.Text.Trim();
            Str.Family = TXTFamily.Text.Trim();
            // NameEN takes txt_h as typed, and FamilyEN takes TXTFamily without trimming.
            Str.NameEN = txt_h.Text;
            Str.FamilyEN = TXTFamily.Text;
            Str.CustType = RBHaghighi.Checked ? PacketParser.Entities.CustomerType.Haghighi :
                           RBHoghoghi_NODolati.Checked ? PacketParser.Entities.CustomerType.HoghoghiNODolati :
                           RBHoghoghi_Dolati.Checked ? PacketParser.Entities.CustomerType.HoghoghiDolati :
                           RBImport.Checked ? PacketParser.Entities.CustomerType.Import :
                           PacketParser.Entities.CustomerType.Haghighi;

            // Any index other than 0, 1 or 2, including -1 for no selection, maps to Delayed.
            Str.TaxType = CmbTax.SelectedIndex switch
            {
                0 => PacketParser.Entities.TypeTax.Delayed,
                1 => PacketParser.Entities.TypeTax.Permitted,
                2 => PacketParser.Entities.TypeTax.Does_not_exist,
                _ => PacketParser.Entities.TypeTax.Delayed
            };
            Str.GroupGuid = Utilities.ParseToGuid(cmb_group.SelectedValue);
            Str.TitleGuid = Utilities.ParseToGuid(CMBTitle.SelectedValue);
            Str.RatingGuid = Utilities.ParseToGuid(cmb_rating.SelectedValue);
            Str.RoleGuid = Utilities.ParseToGuid(cmbRole.SelectedValue);
            Str.TaxCode = txt_ntax.Text;
            // Both mobile fields are trimmed and joined by Environment.NewLine, so two numbers
            // become two lines of one string; an empty second field leaves a trailing newline.
            Str.MobilePhone = txt_mob1.Value.Trim() + Environment.NewLine + txt_mob2.Value.Trim();
            Str.PhoneNumber = txtPhone.Text;
            Str.EghtesadiNo = TXTEghtesadiNO.Value.Trim();
            Str.CodeMeli = TXTCodeMeli.Value.Trim();
            Str.Email = New_RSTR9.Value?.Trim();

            // CMBSuperViser serves two roles: with RBSUP its value becomes SupervisorGuid, and
            // with RBVisitor it becomes VisitorGuid. VztNo becomes Other when no radio button is
            // checked, Cus for RBCust, Visitor for RBSUP, and Other for RBVisitor.
            if (RBCust.Checked == false && RBSUP.Checked == false && RBVisitor.Checked == false)
            {
                Str.VisitorGuid = Guid.Empty;
                Str.SupervisorGuid = Guid.Empty;
                Str.VztNo = VznTypes.Other.ToString();
            }
            else if (RBCust.Checked)
            {
                Str.VisitorGuid = Guid.Empty;
                Str.SupervisorGuid = Guid.Empty;
                Str.VztNo = VznTypes.Cus.ToString();
            }
            else if ((RBSUP.Checked == true))
            {
                Str.VisitorGuid = Guid.Empty;
                Str.SupervisorGuid = Utilities.ParseToGuid(CMBSuperViser.SelectedValue);
                Str.VztNo = VznTypes.Visitor.ToString();
            }
            else
            {
                Str.VisitorGuid = Utilities.ParseToGuid(CMBSuperViser.SelectedValue);
                Str.SupervisorGuid = Guid.Empty; /// Marketed customer has no supervisos    
                Str.VztNo = VznTypes.Other.ToString();
            }

            // Either a shown picture or a Tag set by LoadImage causes the image to be stored.
            if (picTakhsis.Image != null || picTakhsis.Tag != null)
                Str.ImageProduct = Utilities.ImageToByteArray(picTakhsis.Image);
            // Credit falls back to 0 when TxtCurent does not convert.
            Str.Etebar = TxtCurent.Value.ToDecimal(0m);
            Str.Date = FarsiDate1.MiladiDate;

            // The percent texts lose their % sign and spaces. BPercent is parsed as a decimal and
            // EtebarCheck as an int, each defaulting to 0.
            Str.BPercent = Utilities.ParseToDecimal(TXTVisitorPercent.Text.Replace("%", "").Trim(), decimal.Zero);
            Str.EtebarCheck = Utilities.ParseToInt(TXTPersent2.Text.Replace("%", "").Trim(), 0);
            Str.User = TXTUserName.Text.Trim();
            Str.Password = TXTPass.Text.Trim();
            Str.IsEtebari = CHEtebari.Checked;
            Str.IsSpecial = CHBSpecial.Checked;
            Str.IsBazaryab = RBVisitor.Checked == true;
            Str.IsSupervisor = RBSUP.Checked == true;
            Str.BackColor = Color.White;
            Str.ForeColor = Color.Black;
            // Error takes precedence over Warning; with neither checked, the state is none.
            Str.ChequeBargashtiValidation = rbtChequeBargashti_Error.Checked == true ? PacketParser.Entities.ReturnedState.Error :
                                            rbtChequeBargashti_Warning.Checked == true ? PacketParser.Entities.ReturnedState.Warning : PacketParser.Entities.ReturnedState.none;

            Str.OrderTasvieTimeValidation = rbtOrderTime_Error.Checked == true ? PacketParser.Entities.ReturnedState.Error :
                                            rbtOrderTime_Warning.Checked == true ? PacketParser.Entities.ReturnedState.Warning : PacketParser.Entities.ReturnedState.none;
            await Str.SaveOrUpdateAsync();
        }
        /// <summary>
        /// Marks a tafsil as a special customer tafsil and copies the form's identifiers and
        /// optional fields onto it as properties, metadata and Jalali dates. Optional metadata is
        /// written only for non-empty inputs, while ShowInSystem is set to 1 and CreationDate is
        /// taken from FarsiDate1 on every call.
        /// </summary>
        private void SetTafsilFieldsFromSpecialTafsilBusiness(TafsilBusiness bus)
        {
            bus.IsSpecial = true;
            bus.IsCustomer = true;

            bus.LoadMetaInformationAsync = false;
            bus.CodeEqtesadi = CodeEqtesadi;
            bus.IDCode = Id;
            bus.GuidIDCode = GuidIDCode;
            bus.NationalCode = NationalCode;
            bus.MID = Mid;

            // تاریخ تولد
            if (IsBirthDate)
            {
                bus.SetJalaliDate("BirthDate", IBirthDate.Text);
            }

            // جنسیت
            if (InGender != null)
            {
                bus.Gender = ((PacketParser.Entities.Gender)InGender).ToInt();
            }

            // کدپستی
            if (!string.IsNullOrEmpty(txtPostCode.Text))
            {
                bus.SetMetadata("CodePosti", txtPostCode.Text);
            }


            // در شبکه نمایش داده شود
            bus.SetMetadata("ShowInSystem", "1");

            // کد ملی
            if (!string.IsNullOrEmpty(TXTCodeMeli.Text))
            {
                bus.SetMetadata("CodeMli", TXTCodeMeli.Text);
            }

            // شماره فکس
            if (!string.IsNullOrEmpty(txt_fax.Text))
            {
                bus.SetMetadata("ShomareFax", txt_fax.Text);
            }

            //  عنوان شخصیت
            if (((ComboBoxParam<PacketParser.Entities.CustomerTitle>)CMBTitle?.SelectedItem)?.Param != null)
            {
                // Written only when the selected item's Param is set; the text of the title enum
                // is stored.
                bus.SetMetadata("OnvanShakhsiyat", ((ComboBoxParam<PacketParser.Entities.CustomerTitle>)CMBTitle.SelectedItem)?.Param.ToString());
            }

            // کد اقتصادی
            if (!string.IsNullOrEmpty(TXTEghtesadiNO.Text))
            {
                bus.SetMetadata("CodeEqtesadi", TXTEghtesadiNO.Text);
            }

            // تاریخ ایجاد
            bus.SetJalaliDate("CreationDate", FarsiDate1.PersianDateString);
        }
        /// <summary>
        /// Copies Str's names into Data, saves it and, when the save returns a model, rebuilds
        /// InCustomer's display names before saving InCustomer. When Data is null, it shows a
        /// message and returns before any save.
        /// </summary>
        private async Task UpdateCustomerTempList()
        {

            if (InCustomer.Guid != Guid.Empty)
            {
                var model = Data;
                if (model == null)
                {
                    MessageBox2.Show(PacketParser.Utilities.GetTranslate("مشتری دارای فاکتور ثبت شده می باشد"), MessageBoxIcon2.Message);
                    return;
                }
                model.FirstName = Str.NameEN;
                model.LastName = Str.FamilyEN;
                model.Name = Str.Name;
                model.Family = Str.Family;
                model = model.SaveOrUpdate();
                if (model != null)
                {
                    // Name joins Name and Family, and NameEN joins FirstName and LastName, each
                    // with one space.
                    InCustomer.Name = $"{model.Name} {model.Family}";
                    InCustomer.NameEN = $"{model.FirstName} {model.LastName}";
                }

                await InCustomer.SaveOrUpdateAsync();
            }


        }
        #endregion

        #region Specific Method

        /// <summary>
        /// Returns a credit amount for Str's visitor wrapped in OperationResultOu. When there is no
        /// visitor or it cannot be loaded, it returns a translated error instead.
        /// </summary>
        private async Task<OperationResultOu<decimal>> GetVisitorCurrentAmountAsync(bool newCode = false)
        {
            if (Str.VisitorGuid == Guid.Empty)
            {
                return new OperationResultOu<decimal>(PacketParser.Utilities.GetTranslate("خطا در از دریافت اعتبار ویزیتور"));
            }

            var setting = AccSettingManager.Settings;
            var visitor = new CustomerBusiness(ConstantValueManager.ContextGuid, p => p.Guid == Str.VisitorGuid);
            var loadInfo = await visitor.LoadEntityAsync();

            if (loadInfo == null)
            {
                return new OperationResultOu<decimal>(PacketParser.Utilities.GetTranslate("خطا در بارگذاری ویزیتور"));
            }

            var loadedVisitor = loadInfo.FirstOrDefault();
            if (loadedVisitor == null)
            {
                return new OperationResultOu<decimal>(PacketParser.Utilities.GetTranslate("ویزیتور پیدا نشد"));
            }

            // && binds tighter than ||. The settings value MaximenAmountVisitor is therefore
            // returned when newCode is true with AccessType Both, or whenever AccessType is
            // OnlyGroup, since VisitorGuid was already checked non-empty above. Otherwise the
            // visitor's own Credit is returned; for example, an edit with AccessType Both gives
            // Credit.
            if (newCode && setting.Accounting.AccessType == AccessType.Both || setting.Accounting.AccessType == AccessType.OnlyGroup && Str.VisitorGuid != Guid.Empty)
            {
                return new OperationResultOu<decimal>(setting.Sale.MaximenAmountVisitor);
            }

            return new OperationResultOu<decimal>(loadedVisitor.Credit);
        }
        //پر کردن لوکیشن
        private void SetVisitorLocationAsync(BehComponents.WorldMap.Location selectedLocat)
        {
            // Copies a map location into the location text boxes, with IDs going into the Tags. A
            // null location changes nothing.
            if (selectedLocat == null)
            {
                return;
            }

            txt_country.Text = selectedLocat.Country;
            txt_country.Tag = selectedLocat.IDCountry;
            txt_state.Text = selectedLocat.State;
            txt_cityL.Text = selectedLocat.City;
            txt_county.Text = selectedLocat.County;
            txt_Village.Text = selectedLocat.Village;
            cmb_Village.Tag = selectedLocat.Village;
            LidLat.Tag = selectedLocat.IDLocations;
            // Latitude and longitude are joined with a dash; for example, 35 and 51 give 35-51.
            LidLat.Text = selectedLocat.lat + "-" + selectedLocat.lon;
        }

        /// <summary>
        /// Queries VisitorArea only to confirm that the database answers. On success it returns
        /// every AreaTypes value as a ComboBoxParam with its description, not the loaded areas. A
        /// null result or an exception returns a translated error.
        /// </summary>
        private async Task<OperationResultOu<IEnumerable<ComboBoxParam>>> GetAreasAsync(CancellationToken token = default)
        {
            if (token.IsCancellationRequested)
                Task.FromCanceled(token);

            try
            {
                var filter = new VisitorAreaBusiness(ContextGuid);
                var areas = await VisitorAreaBusiness.LoadEntityAsync(ContextGuid, filter, token);

                if (areas == null)
                {
                    return new OperationResultOu<IEnumerable<ComboBoxParam>>(PacketParser.Utilities.GetTranslate("دسترسی به پایگاه داده مقدور نیست"));
                }

                var areaTyps = EnumExtension.GetValues<AreaTypes>().Select(a => new ComboBoxParam(a.GetDescription(), a));

                return OperationResultOu<IEnumerable<ComboBoxParam>>.Success(areaTyps);
            }
            catch (Exception ex)
            {
                new Lib.Log(ex, "");
                return new OperationResultOu<IEnumerable<ComboBoxParam>>(PacketParser.Utilities.GetTranslate("افزودن منطقه با خطا مواجه شد"));
            }
        }


        /// <summary>
        /// Returns the stored levels of a tafsil, or an empty list for an empty guid without
        /// querying.
        /// </summary>
        private async Task<List<TafsilLevelBusiness>> GetTafsil_Level(Guid tafsilGuid)
        {
            if (tafsilGuid == Guid.Empty)
                return new List<TafsilLevelBusiness>();

            var tafsil =
                new TafsilLevelBusiness(ConstantValueManager.ContextGuid, tafsilLevels => tafsilLevels.TafsilGuid == tafsilGuid);

            return await TafsilLevelBusiness.LoadEntityAsync(ConstantValueManager.ContextGuid, tafsil);
        }


        /// <summary>
        /// Takes a selected map location and looks up its country row. It then walks
        /// LocationListWithSelectedIDAndGroup.FilterList for the entry matching the current state
        /// and city text, and copies that entry's state, city, county and village, with their IDs,
        /// into the form, running several Location queries along the way. Awaiting
        /// Task.FromCanceled throws a TaskCanceledException, which is how each cancellation check
        /// leaves the method.
        /// </summary>
        private async Task UpdateListsLocationFromLocationAsync(BehComponents.WorldMap.Location selectedLocat, CancellationToken token = default)
        {

            if (token.IsCancellationRequested)
                await Task.FromCanceled(token);

            txt_country.Tag = selectedLocat.IDCountry;
            txt_country.Text = selectedLocat.Country;
            // The parameter is the country id from the Tag, or an empty string when the Tag is
            // null.
            var allLocationsWithSelectedIDCommand = new CommandText(CommandType.Text, "SELECT * FROM [Location] WHERE [IDLocation]=@p1");
            allLocationsWithSelectedIDCommand.AddParameterWithValue("@p1", txt_country.Tag?.ToString() ?? "");

            // Without an internet connection, the command timeout is cut to 15 seconds; every
            // command below applies the same rule.
            if (!allLocationsWithSelectedIDCommand.HasInternetConnection())
                allLocationsWithSelectedIDCommand.CommandTimeout = 15;

            var allLocationsWithSelectedIDTable = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, allLocationsWithSelectedIDCommand, token) ?? new DataTable();


            // A missing table or an empty result ends the method before anything other than the
            // country fields has changed.
            if (!allLocationsWithSelectedIDTable.HasTable(0) || token.IsCancellationRequested)
                return;

            if (allLocationsWithSelectedIDTable.Rows.Count == 0 || token.IsCancellationRequested)
                return;

            foreach (var location in LocationListWithSelectedIDAndGroup.FilterList)
            {
                long.TryParse(location.IDCountry, out long _);

                // Entries whose state or city differ from the current text, as compared by
                // StrEquals, are skipped.
                if (!Utilities.StrEquals(txt_state.Text, location.State) || !Utilities.StrEquals(txt_cityL .Text , location.City))
                    continue;

                txt_state.Text = location.State;

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                // The state Tag gets the selected country id when the third column of the first
                // country row parses as a long, and null otherwise.
                if (long.TryParse(allLocationsWithSelectedIDTable?.Rows[0][2].ToString(), out long _))
                {
                    txt_state.Tag = selectedLocat.IDCountry;
                }
                else
                {
                    txt_state.Tag = null;
                }

                var allLocationsWithSelectedIDAndGroup_1_State_1_Command = new CommandText(CommandType.Text, "SELECT *  FROM [Location] WHERE ([Country] = @country) AND ([State]=@state) AND ([County]=@county) order by [County]");
                allLocationsWithSelectedIDAndGroup_1_State_1_Command.AddParameterWithValue("@country", txt_country.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_Command.AddParameterWithValue("@state", txt_state.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_Command.AddParameterWithValue("@county", txt_county.Text);

                if (!allLocationsWithSelectedIDAndGroup_1_State_1_Command.HasInternetConnection())
                    allLocationsWithSelectedIDAndGroup_1_State_1_Command.CommandTimeout = 15;

                var allLocationsWithSelectedIDAndGroup_1_State_1_Table = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, allLocationsWithSelectedIDAndGroup_1_State_1_Command, token);

                txt_cityL.Text = location.City;

                // IDCity is kept only when the part before its first * is non-empty; 12*4 is kept,
                // while *4 becomes null. The village Tag below follows the same rule.
                txt_cityL.Tag = (location.IDCity.Split('*')[0] != "" ? location.IDCity : null);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                var allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command = new CommandText(CommandType.Text, "SELECT * FROM [Location] WHERE ([Country] = @country) AND ([State]=@state) AND ([City]=@city) AND ([County]=@county) order by Village");
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command.AddParameterWithValue("@country", txt_country.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command.AddParameterWithValue("@state", txt_state.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command.AddParameterWithValue("@city", txt_cityL.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command.AddParameterWithValue("@county", txt_county.Text);


                if (!allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command.HasInternetConnection())
                    allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command.CommandTimeout = 15;

                var allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Table =await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Command, token)??new DataTable();


                txt_county.Text = location.County;

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                var allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command = new CommandText(CommandType.Text, "SELECT * FROM [Location] WHERE ([Country] = @country) AND ([State]=@state) AND ([City]=@city) AND ([County]=@county) order by Village");
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command.AddParameterWithValue("@country", txt_country.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command.AddParameterWithValue("@state", txt_state.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command.AddParameterWithValue("@city", txt_cityL.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command.AddParameterWithValue("@county", txt_county.Text);
                if (!allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command.HasInternetConnection())
                    allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command.CommandTimeout = 15;

                var allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Table =await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, allLocationsWithSelectedIDAndGroup_1_State_1_City_1_County_1_Command, token)??new DataTable();


                txt_Village.Text = location.Village;
                txt_Village.Tag = (location.IDVillage.Split('*')[0] != "" ? location.IDVillage : null);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                var allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command = new CommandText(CommandType.Text, "SELECT * FROM [Location] WHERE ([Country] = @country) AND ([State]=@state) AND ([City]=@city) AND ([County]=@county) order by Village");
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command.AddParameterWithValue("@country", txt_country.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command.AddParameterWithValue("@state", txt_state.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command.AddParameterWithValue("@city", txt_cityL.Text);
                allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command.AddParameterWithValue("@county", txt_county.Text);

                if (!allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command.HasInternetConnection())
                    allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command.CommandTimeout = 15;

                var allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Table = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, allLocationsWithSelectedIDAndGroup_1_State_1_City_1_Village_1_Command, token) ?? new DataTable();

                long.TryParse(location.Latitude, out var latitude);

                long.TryParse(location.Longitude, out var longitude);

                // Each corner query returns the top row, within the state, city and county, whose
                // latitude and longitude equal extreme values taken over the whole Location table.
                // The queries cover the min/max, max/max, max/min and min/min combinations in
                // turn. Each result overwrites latitude and longitude, so the values left at the
                // end come from the last query.
                var municipalAreaCommand = new CommandText(CommandType.Text, "SELECT TOP(1) * FROM Location WHERE latitude IN (SELECT MIN(latitude) FROM Location)" +
                       "AND longitude IN (SELECT max(longitude) FROM Location)" +
                       "AND (State = @state) AND (City = @city) AND (County = @county) ORDER BY latitude ASC ,longitude DESC");
                municipalAreaCommand.AddParameterWithValue("@state", txt_state.Text);
                municipalAreaCommand.AddParameterWithValue("@city", txt_cityL.Text);
                municipalAreaCommand.AddParameterWithValue("@county", txt_county.Text);

                if (!municipalAreaCommand.HasInternetConnection())
                    municipalAreaCommand.CommandTimeout = 15;

                var municipalArea = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, municipalAreaCommand);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                latitude = municipalArea.Rows[0]["Latitude"].ParseToLong(default);
                longitude = municipalArea.Rows[0]["Longitude"].ParseToLong(default);

                municipalAreaCommand = new CommandText(CommandType.Text, "SELECT TOP(1) * FROM Location WHERE latitude IN (SELECT MIN(latitude) FROM Location)" +
                       "AND longitude IN (SELECT max(longitude) FROM Location)" +
                       "AND (State = @state) AND (City = @city) AND (County = @county) ORDER BY latitude DESC ,longitude  ASC");
                municipalAreaCommand.AddParameterWithValue("@state", txt_state.Text);
                municipalAreaCommand.AddParameterWithValue("@city", txt_cityL.Text);
                municipalAreaCommand.AddParameterWithValue("@county", txt_county.Text);

                if (!municipalAreaCommand.HasInternetConnection())
                    municipalAreaCommand.CommandTimeout = 15;

                municipalArea = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, municipalAreaCommand);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                latitude = municipalArea.Rows[0]["Latitude"].ParseToLong(default);

                longitude = municipalArea.Rows[0]["Longitude"].ParseToLong(default);

                municipalAreaCommand = new CommandText(CommandType.Text, "SELECT TOP(1) * FROM Location WHERE latitude IN (SELECT max(latitude) FROM Location)" +
                       "AND longitude IN (SELECT max(longitude) FROM Location)" +
                       "AND (State = @state) AND (City = @city) AND (County = @county) ORDER BY latitude ASC ,longitude DESC");
                municipalAreaCommand.AddParameterWithValue("@state", txt_state.Text);
                municipalAreaCommand.AddParameterWithValue("@city", txt_cityL.Text);
                municipalAreaCommand.AddParameterWithValue("@county", txt_county.Text);

                if (!municipalAreaCommand.HasInternetConnection())
                    municipalAreaCommand.CommandTimeout = 15;

                municipalArea = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, municipalAreaCommand);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                latitude = municipalArea.Rows[0]["Latitude"].ParseToLong(default);

                longitude = municipalArea.Rows[0]["Longitude"].ParseToLong(default);

                municipalAreaCommand = new CommandText(CommandType.Text, "SELECT TOP(1) * FROM Location WHERE latitude IN (SELECT max(latitude) FROM Location)" +
                      "AND longitude IN (SELECT MIN(longitude) FROM Location)" +
                      "AND (State = @state) AND (City = @city) AND (County  = @county) ORDER BY latitude ASC ,longitude ASC ");
                municipalAreaCommand.AddParameterWithValue("@state", txt_state.Text);
                municipalAreaCommand.AddParameterWithValue("@city", txt_cityL.Text);
                municipalAreaCommand.AddParameterWithValue("@county", txt_county.Text);

                if (!municipalAreaCommand.HasInternetConnection())
                    municipalAreaCommand.CommandTimeout = 15;

                municipalArea = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, municipalAreaCommand);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                latitude = municipalArea.Rows[0]["Latitude"].ParseToLong(default);

                longitude = municipalArea.Rows[0]["Longitude"].ParseToLong(default);

                municipalAreaCommand = new CommandText(CommandType.Text, "SELECT TOP(1) * FROM Location WHERE latitude IN (SELECT min(latitude) FROM Location)" +
                       "AND longitude IN (SELECT MIN(longitude) FROM Location)" +
                       "AND (State = @state) AND (City = @city) AND (County = @county) ORDER BY latitude ASC ,longitude ASC");
                municipalAreaCommand.AddParameterWithValue("@state", txt_state.Text);
                municipalAreaCommand.AddParameterWithValue("@city", txt_cityL.Text);
                municipalAreaCommand.AddParameterWithValue("@county", txt_county.Text);

                if (!municipalAreaCommand.HasInternetConnection())
                    municipalAreaCommand.CommandTimeout = 15;

                municipalArea = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, municipalAreaCommand);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                latitude = municipalArea.Rows[0]["Latitude"].ParseToLong(default);

                longitude = municipalArea.Rows[0]["Longitude"].ParseToLong(default);

                municipalAreaCommand = new CommandText(CommandType.Text, "SELECT TOP(1) * FROM Location WHERE latitude IN (SELECT min(latitude) FROM Location)" +
                      "AND longitude IN (SELECT MIN(longitude) FROM Location)" +
                      "AND (State = @state) AND (City = @city) AND (County = @county) ORDER BY latitude ASC ,longitude DESC ");
                municipalAreaCommand.AddParameterWithValue("@state", txt_state.Text);
                municipalAreaCommand.AddParameterWithValue("@city", txt_cityL.Text);
                municipalAreaCommand.AddParameterWithValue("@county", txt_county.Text);

                if (!municipalAreaCommand.HasInternetConnection())
                    municipalAreaCommand.CommandTimeout = 15;

                municipalArea = await Utilities.FillDataTableWithEntityAsync(ConstantValueManager.ContextGuid, municipalAreaCommand);

                if (token.IsCancellationRequested)
                    await Task.FromCanceled(token);

                latitude = municipalArea.Rows[0]["Latitude"].ParseToLong(default);

                longitude = municipalArea.Rows[0]["Longitude"].ParseToLong(default);
            }


            await Task.CompletedTask;
        }
        /// <summary>
        /// Copies Str.Address2 into the postal address box and Address1 into the workplace box, and
        /// ticks both copy check boxes.
        /// </summary>
        private async Task CopyAddressAsync()
        {
            var address2 = Str.Address2;
            var address1 = Str.Address1;

            txtCustomerPostalAddress.Text = address2;
            chbHouseCopy.Checked = true;


            txtCustomerWorkplaceAddress.Text = address1;
            chbWorkCopy.Checked = true;
        }
        /// <summary>
        /// Moves the customer's tafsil from currentCustomerCode to newCustomerCode. It rejects 0, a
        /// tafsil that is not found, or a code already in use, then saves the new code. When the
        /// moein and group can be found, it re-saves the account numbers and sends a code-change
        /// message. It returns the tafsil save result unless a later step produces its own.
        /// </summary>
        private async Task<OperationResult> ChangeCustomerCodeAsync(long currentCustomerCode, long newCustomerCode, CancellationToken token = default)
        {
            if (token.IsCancellationRequested)
                Task.FromCanceled(token);

            if (newCustomerCode == 0)
                return new OperationResult(PacketParser.Utilities.GetTranslate("کد تفصیلی معتبر نمی باشد."));

            var customerTafsil = await GetCustomerAsync(currentCustomerCode);

            if (customerTafsil.Guid == Guid.Empty)
                return new OperationResult(PacketParser.Utilities.GetTranslate("مشتری یافت نشد"));

            // Existence check using a parameterised query; ReadFromDbAsync yields the text 1 when
            // some tafsil already has the new code.
            var command = new CommandText(CommandType.Text, "SELECT 1 FROM [Tafsil] WHERE [Code]=@p2");

            command.AddParameterWithValue("@p2", newCustomerCode);

            if (!command.HasInternetConnection())
                command.CommandTimeout = 15;

            var result = await Utilities.ReadFromDbAsync(ContextGuid, command);

            if (result == "1")
                return new OperationResult(PacketParser.Utilities.GetTranslate("کد تفصیلی تکراری می باشد."));


            // The old code is kept for the notification sent below.
            long oldTafsilCode = customerTafsil.Code;
            Guid fTafsilGuid = customerTafsil.Guid;
            InCustomer.TafsilGuid = InCustomer.TafsilGuid = customerTafsil.Guid;

            customerTafsil.Code = newCustomerCode;

            var updateCustomerTafsil = await customerTafsil.SaveOrUpdateAsync();

            // Any status other than Updated or Saved returns the save result unchanged.
            if (updateCustomerTafsil.Status != OperationResultStatus.Updated && updateCustomerTafsil.Status != OperationResultStatus.Saved)
                return updateCustomerTafsil;

            if (token.IsCancellationRequested)
                Task.FromCanceled(token);

            // The moein is found through InCustomer.RefCurrencyGuid. Without one, the method
            // returns the tafsil result and sends nothing.
            var moeinFilter = new MoeinBusiness(ContextGuid, e => e.Guid == InCustomer.RefCurrencyGuid);

            var moeins = await MoeinBusiness.LoadEntityAsync(ContextGuid, moeinFilter, token);

            if (moeins == null || moeins.Count == 0)
                return updateCustomerTafsil;


            var moein = moeins[0];

            var tafsilNumberFilter = new TafsilNumberBusiness(ContextGuid, e => e.TafsilGuid == customerTafsil.Guid);

            var tafsilNumbers = await TafsilNumberBusiness.LoadEntityAsync(ContextGuid, tafsilNumberFilter, token);

            // With exactly one number, the numbers are saved first, and the message goes out only
            // if that save reports Updated. With several numbers, the message is sent for the
            // first one without saving.
            if (tafsilNumbers.Count == 1)
            {
                var saveNumber = await ucNumbers.SaveAccNumber(ucNumbers.contextGuid, InCustomer.FullName, InCustomer.Guid);
                if (saveNumber != null && saveNumber.Status == OperationResultStatus.Updated && customerTafsil.Guid != Guid.Empty)
                {
                    // A null GroupGuid is compared as Guid.Empty.
                    var customerGroupFilter = new CusGroupBusiness(ContextGuid, e => e.Guid == (InCustomer.GroupGuid == null ? Guid.Empty : InCustomer.GroupGuid));

                    var customerGroups = await CusGroupBusiness.LoadEntityAsync(ContextGuid, customerGroupFilter, token);


                    if (customerGroups == null || customerGroups.Count == 0)
                        return new OperationResult(PacketParser.Utilities.GetTranslate("گروه مشتری یافت نشد"));

                    var number = tafsilNumbers.FirstOrDefault();

                    await SendMessageForChangingCustomerCode(number, oldTafsilCode, customerGroups, moein);
                    return saveNumber;
                }
            }
            else if (tafsilNumbers.Count > 1)
            {
                var customerGroupFilter = new CusGroupBusiness(ContextGuid, e => e.Guid == (InCustomer.GroupGuid == null ? Guid.Empty : InCustomer.GroupGuid));

                var customerGroups = await CusGroupBusiness.LoadEntityAsync(ContextGuid, customerGroupFilter, token);

                if (customerGroups == null || customerGroups.Count == 0)
                    return new OperationResult(PacketParser.Utilities.GetTranslate("گروه مشتری یافت نشد"));

                var number = tafsilNumbers.FirstOrDefault();

                await SendMessageForChangingCustomerCode(number, oldTafsilCode, customerGroups, moein);
            }

            return updateCustomerTafsil;
        }
       

        /// <summary>
        /// Returns InCustomer's tafsil level row with the given level number. Level 0, or a query
        /// that does not return exactly one row, gives an empty placeholder with blank text and
        /// level 0.
        /// </summary>
        private async Task<TafsilLevelBusiness> GetTafsil_Level_OneAsync(long TafsilLevelOne, CancellationToken token = default)
        {

            if (TafsilLevelOne == 0)
                return new TafsilLevelBusiness(Guid.Empty)
                {
                    LevelText = "",
                    Level = 0
                };

            var tafsil = new TafsilLevelBusiness(this.ContextGuid, e =>
                e.Level == TafsilLevelOne && e.TafsilGuid == InCustomer.TafsilGuid);

            var entity = await TafsilLevelBusiness.LoadEntityAsync(ConstantValueManager.ContextGuid, tafsil);

            if (entity.Count == 1)
            {
                return entity[0];
            }

            return new TafsilLevelBusiness(Guid.Empty)
            {
                LevelText = "",
                Level = 0
            };
        }
        #endregion

    }
}
