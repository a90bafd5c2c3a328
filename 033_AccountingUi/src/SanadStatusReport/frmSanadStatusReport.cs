/*
 * Edits a single SanadStatusReportBusiness record in a three-panel dialog and writes the edited
 * values back into that same object. The constructor stores the record and starts SetDataAsync on
 * a thread-pool task. That task fills the combo lists, launches four independent loaders (next
 * statuses, start status, picture, name suggestions) and then copies the record's fields into the
 * controls. Every loader fetches its data off the UI thread, waits up to 60 seconds for the window
 * handle by polling every 100 ms, and then hands its result to the UI thread through BeginInvoke.
 * The click handlers change CurrentObject.MetaData directly and rerun the matching loader.
 * _picFileInfo is shared by picture loading, picking, clearing and saving. Save copies the
 * controls back into CurrentObject, converts the warning period into minutes, calls SaveAsync and
 * closes with OK only when no error was collected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Assistance;
using AccountingUi.Report.ReportGenarator.Forms;
using EntityCache.Business;
using EntityCache.Business.Report;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using Serilog;
using Utilities = PacketParser.Utilities;


namespace AccountingUi.SanadStatusReport
{
    public partial class frmSanadStatusReport : CacheBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once; the IsDisposed
        /// property also reads it, and the background loaders check that property before touching
        /// controls.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// The record passed in by the caller; handlers and save modify it in place, so the caller
        /// sees the edited values through this property after the dialog closes.
        /// </summary>
        public SanadStatusReportBusiness CurrentObject { get; private set; }
        /// <summary>
        /// Follows NextNodeBindingSource.Current; picDelete_Click reads it to know which id to
        /// remove, and it is null when the list has no current item.
        /// </summary>
        public SanadStatusReportBusiness SelectedNextNode { get; private set; }
        /// <summary>
        /// The one file record for this status's picture: LoadImageAsync reads it from storage, the
        /// first pick creates it, the remove link clears its contents, and save passes it to
        /// SaveAsync.
        /// </summary>
        private FileInfoBusiness _picFileInfo;

        /// <summary>
        /// True once either the base form or this class's own flag reports disposal, so the
        /// background checks stop as soon as Dispose starts.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Can run twice, once from FormClosed and again through normal disposal; the flag turns
        /// the second call into a no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                if (disposing) components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // A failure during disposal is only logged, so closing the form never throws from
                // here.
                Log.Error(ex, "");
            }
        }

        #region Functions
        /// <summary>
        /// Loads all status records, keeps their distinct names and installs them as the custom
        /// autocomplete source of txtName; the token comes from SetDataAsync, so this shares its
        /// 60-second limit.
        /// </summary>
        private async Task SetAutoCompleteTextAsync(CancellationToken token)
        {
            try
            {
                // Called with null filters; if the call returns null, the ?. chain leaves listName
                // null.
                IEnumerable<string> listName = (await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, null, token: token))
                    ?.Select(x => x.Name)
                    .Distinct();

                // A null or empty name list leaves txtName's autocomplete source as it was.
                if (listName == null || !listName.Any() || IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a created window handle, so this loop polls every 100 ms and
                // gives up if the form is disposed or the token expires.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The disposal check is repeated inside the delegate because the form can close
                // between queuing the call and running it.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // A new collection is built and assigned as a whole, so it replaces any
                        // earlier suggestions instead of adding to them.
                        AutoCompleteStringCollection allCollection = new AutoCompleteStringCollection();

                        foreach (string item in listName)
                        {
                            allCollection.Add(item);
                        }
                        txtName.AutoCompleteCustomSource = allCollection;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs on a thread-pool task started by the constructor; everything that touches controls
        /// is queued through BeginInvoke.
        /// </summary>
        private async Task SetDataAsync()
        {
            try
            {
                // The combo shows the types in this order, and Document.None comes first, so a
                // record whose type is not applied keeps None selected, which save then rejects.
                List<DocumentItem> documentList = new List<DocumentItem>()
                {
                    new DocumentItem(Document.None),
                    new DocumentItem(Document.Request),
                    new DocumentItem(Document.Trustee),
                    new DocumentItem(Document.Contractual),
                    new DocumentItem(Document.RefundRequest),
                    new DocumentItem(Document.RequestBuy),
                    new DocumentItem(Document.BuyFactor),
                    new DocumentItem(Document.ChangeFactor),
                    new DocumentItem(Document.ReturnedBuyFactor),
                    new DocumentItem(Document.Tafsili),
                    new DocumentItem(Document.Accounting),

                    new DocumentItem(Document.Cartable),
                    new DocumentItem(Document.GroupWorking),

                    new DocumentItem(Document.NotDeterminer),
                    new DocumentItem(Document.ProductionYieldIO),

                    new DocumentItem(Document.Production),
                    new DocumentItem(Document.ProductNotify),
                };
                // A 60000 ms token that limits the handle wait here and is also passed to
                // SetAutoCompleteTextAsync.
                CancellationToken token = new CancellationTokenSource(60000).Token;
                if (IsDisposed || token.IsCancellationRequested) return;

                // Display strings in Enum.GetValues order, so combo index i stands for the i-th
                // enum value; save casts SelectedIndex back to the enum using the same order.
                List<string> payamakSendStatus = new List<string>();

                foreach (var statusItem in Enum.GetValues(typeof(PayamakSendStatus))
                             .Cast<PayamakSendStatus>()
                             .ToList())
                {
                    payamakSendStatus.Add(statusItem.GetDisplay());
                }

                // The four loaders are started without being awaited and each updates its own
                // controls, so they may finish before or after the block below.
                Task.Run(LoadNextNodesAsync);
                Task.Run(LoadStartNodeAsync);
                Task.Run(LoadImageAsync);
                Task.Run(() => SetAutoCompleteTextAsync(token));

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        DocumentBindingSource.DataSource = documentList;

                        txtName.Text = CurrentObject?.Name ?? "";
                        txtDescription.Text = CurrentObject?.Description ?? "";

                        // The stored type is selected only when ChangeStatus is not Fake;
                        // otherwise the first item, None, stays selected.
                        if (CurrentObject.ChangeStatus != EntityChangeSt.Fake)
                        {
                            cmbSanadType.SelectedValue = CurrentObject.AsType;
                        }

                        // An empty string is passed when there is no metadata or no color.
                        ucForeColorColor.HexColor = CurrentObject?.MetaData?.ForeColor ?? "";


                        // ToList hands the combo its own copy of the strings.
                        cmbPayamakSendStatus.DataSource = payamakSendStatus.ToList();
                        
                        chbIsSendSms.Checked = CurrentObject?.MetaData?.SmsManager?.IsSendSms ?? false;
                        txtPayamakPattern.Text = CurrentObject?.MetaData?.SmsManager?.MessagePattern ?? "";

                        // ShowSendForm (0) keeps the combo's default item. Otherwise the enum value is used as
                        // the index, which only lines up while the enum values run 0, 1, 2 in the
                        // order Enum.GetValues lists them.
                        if ((CurrentObject?.MetaData?.SmsManager?.SendStatus ?? PayamakSendStatus.ShowSendForm) != PayamakSendStatus.ShowSendForm)
                        {
                            cmbPayamakSendStatus.SelectedIndex = (int)CurrentObject.MetaData.SmsManager.SendStatus;
                        }


                        // Set explicitly because CheckedChanged does not fire when Checked keeps
                        // its default false, so the handler alone would not set the panel's state.
                        pnlSmsPattern.Enabled = chbIsSendSms.Checked;

                        // ErrorPriod is used as the unit index: 0 minutes, 1 hours, 2 days,
                        // matching the three items in cmbErrorPeriod.
                        cmbErrorPeriod.SelectedIndex = CurrentObject?.MetaData?.ErrorPriod ?? 0;

                        // Converts the stored minutes back into the chosen unit with integer
                        // division, e.g. 1500 minutes with unit 2 gives 1500 / 1440 = 1 day;
                        // txtErrorPriod accepts only 0 to 120.
                        switch (CurrentObject?.MetaData?.ErrorPriod ?? 0)
                        {
                            case 0:
                                txtErrorPriod.Value = CurrentObject?.ErrorMinutes ?? 0;
                                break;
                            case 1:
                                txtErrorPriod.Value = (CurrentObject?.ErrorMinutes ?? 0) / 60;
                                break;
                            case 2:
                                txtErrorPriod.Value = (CurrentObject?.ErrorMinutes ?? 0) / (60 * 24);
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Turns each id in MetaData.NextNodes into its record and shows the list; it runs at form
        /// load and again after each add or delete.
        /// </summary>
        private async Task LoadNextNodesAsync()
        {
            try
            {
                List<SanadStatusReportBusiness> nextNodesList = new List<SanadStatusReportBusiness>();

                if (CurrentObject?.MetaData?.NextNodes?.Any() == true)
                {
                    foreach (var nextNode in CurrentObject.MetaData.NextNodes)
                    {
                        // One lookup per id, awaited one after another; ids that return no record
                        // are left out of the list.
                        SanadStatusReportBusiness node = await SanadStatusReportBusiness.GetAsync(ContextGuid, nextNode);

                        if (node != null)
                            nextNodesList.Add(node);
                    }
                }

                // The token is created after the lookups, so its 60 seconds limit only the handle
                // wait.
                CancellationToken token = new CancellationTokenSource(60000).Token;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Replaces the whole list, so the display always matches the current
                        // NextNodes.
                        NextNodeBindingSource.DataSource = nextNodesList;

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Looks up MetaData.StartNode and shows that record's name; with no match the name is null
        /// and the text box shows empty.
        /// </summary>
        private async Task LoadStartNodeAsync()
        {
            try
            {
                SanadStatusReportBusiness startNode = null;

                if (CurrentObject?.MetaData?.StartNode != null)
                {
                     startNode = await SanadStatusReportBusiness.GetAsync(ContextGuid, CurrentObject.MetaData.StartNode);
                }

                CancellationToken token = new CancellationTokenSource(60000).Token;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        txtStartNode.Text = startNode?.Name;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs on the UI thread from the add-picture link: shows the file dialog and, on OK,
        /// creates or refills _picFileInfo from the chosen file and then displays it. Cancelling
        /// the dialog returns an empty result with no error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> LoadPicFromFileAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                FD.Multiselect = false;
                FD.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";

                if (FD.ShowDialog(this) == DialogResult.OK)
                {
                    string fileName = FD.FileName;

                    // An existing record is reused, so replacing a picture keeps its Guid; only
                    // the first pick creates a new one.
                    if (_picFileInfo == null)
                        _picFileInfo = new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };

                    // The file is stored in Smart compression mode and tied to CurrentObject.Guid
                    // and the SanadStatusReportPic part, the same keys LoadImageAsync queries.
                    ret.AddReturnedValue(await FileInfoCreator.CreateFileInfo(ContextGuid, _picFileInfo, fileName, ENCompressedMode.Smart,
                        CurrentObject.Guid, FileManagement_Parts.SanadStatusReportPic));

                    // On error PIC is left as it was; the calling handler clears it and shows the
                    // messages.
                    if (ret.HasError)
                        return ret;

                    if (_picFileInfo != null)
                    {
                        PIC.Image = await FileInfoCreator.GetImageFromFileInfo(_picFileInfo);
                    }
                    else
                    {
                        ret.AddError($"خطا در ایجاد فایل تصویر چهره");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added to the result so the calling handler shows it to the
                // user.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Loads the stored picture of an existing record; a record with an empty Guid has nothing
        /// stored and is skipped.
        /// </summary>
        public async Task LoadImageAsync()
        {
            try
            {
                if (CurrentObject.Guid == Guid.Empty) return;

                var fileInfos = await FileInfoBusiness.GetAsync(ContextGuid, CurrentObject.Guid,
                    FileManagement_Parts.SanadStatusReportPic);

                // SingleOrDefault throws if more than one file matches; the catch logs that and no
                // picture is shown.
                _picFileInfo = fileInfos?.SingleOrDefault();

                // A record with Status false shows no image but stays in _picFileInfo and is still
                // passed to save.
                if (_picFileInfo != null && _picFileInfo.Status)
                {
                    var image = await FileInfoCreator.GetImageFromFileInfo(_picFileInfo);

                    CancellationToken token = new CancellationTokenSource(60000).Token;

                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested) return;
                    }

                    if (IsDisposed || token.IsCancellationRequested) return;

                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed) return;
                        try
                        {
                            PIC.Image = image;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region InitialClasses
        /// <summary>
        /// InitializeComponent runs first so the controls exist, and CurrentObject is set before
        /// SetDataAsync starts because every loader reads it; the task is not awaited, so the
        /// constructor returns before the controls are filled.
        /// </summary>
        public frmSanadStatusReport(string contextGuid, SanadStatusReportBusiness obj) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                CurrentObject = obj;


                Task.Run(async () => { await SetDataAsync(); });

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Events 
        /// <summary>
        /// Disposes right after closing; the guard in Dispose makes any later disposal call
        /// harmless.
        /// </summary>
        private void frmSanadStatusReport_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Opens the status list in selection mode and, on OK, replaces NextNodes with the ids of
        /// the selected items instead of merging them with the existing ones.
        /// </summary>
        private void picAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var frmSanadStatusReportMain = new frmSanadStatusReportMain(ContextGuid, isSelectMode: true);

                if (frmSanadStatusReportMain.ShowDialog(this) != DialogResult.OK) return;

                // Metadata is created on demand so a record without any can still receive next
                // statuses.
                CurrentObject.MetaData ??= new SanadStatusReportMetaData();

                if (frmSanadStatusReportMain?.SelectedItems?.Any() == true)
                {
                    var ids = frmSanadStatusReportMain?.SelectedItems?.Select(x=>x.Id).ToList(); 
                    if (ids?.Any() == true)
                    {
                        CurrentObject.MetaData.NextNodes = ids.ToList();
                    }
                    else if (frmSanadStatusReportMain?.Current != null)
                    {
                        CurrentObject.MetaData.NextNodes ??= new List<int>();
                        CurrentObject.MetaData.NextNodes.Add(frmSanadStatusReportMain.Current.Id);
                    }
                }

                // Rebuilds the displayed list from the updated ids.
                Task.Run(LoadNextNodesAsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Casting a null Current gives null, which makes picDelete_Click do nothing.
        /// </summary>
        private void NextNodeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedNextNode = (SanadStatusReportBusiness)NextNodeBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Removes the selected next status after a Yes/No confirmation and then reloads the list.
        /// </summary>
        private void picDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedNextNode == null)
                    return;

                if (MessageBox.Show(@"آیا از حذف کردن اطلاعات اطمینان دارید؟", @"پیغام سیستم",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                    return;

                // List.Remove drops only the first matching id, so any duplicate of it stays in
                // the list.
                CurrentObject.MetaData.NextNodes.Remove(SelectedNextNode.Id);

                Task.Run(async () => { await LoadNextNodesAsync(); });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the start status from the item current in the selection dialog, creating the
        /// metadata if it is missing, and then refreshes the name shown.
        /// </summary>
        private void btnStartNode_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frmSanadStatusReportMain = new frmSanadStatusReportMain(ContextGuid, isSelectMode: true);

                if (frmSanadStatusReportMain.ShowDialog(this) != DialogResult.OK) return;

                CurrentObject.MetaData ??= new SanadStatusReportMetaData();

                CurrentObject.MetaData.StartNode = frmSanadStatusReportMain.Current.Id;

                Task.Run(async () => { await LoadStartNodeAsync(); });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnStartNodeRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // 0 is written as the cleared value, and the reload then refreshes txtStartNode.
                CurrentObject.MetaData.StartNode = 0;
                Task.Run(async () => { await LoadStartNodeAsync(); });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form gets these keys before the focused control: Esc runs
        /// cancel and F5 runs save.
        /// </summary>
        private void frmSanadStatusReport_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {

                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The link is disabled while the dialog and the file processing run, which blocks a second
        /// click; on any error PIC is cleared and the collected messages are shown.
        /// </summary>
        private async void lblAddPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                lblAddPic.Enabled = false;

                res.AddReturnedValue(await LoadPicFromFileAsync());

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                lblAddPic.Enabled = true;

                if (res.HasError)
                {
                    PIC.Image = null;
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
            }
        }

        /// <summary>
        /// Clears the contents of the existing file record rather than dropping it, so the cleared
        /// record is what save passes on; with no record only PIC is blanked.
        /// </summary>
        private void lblRemovePic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                lblRemovePic.Enabled = false;
                _picFileInfo?.ClearFile();
                PIC.Image = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                lblRemovePic.Enabled = true;
            }
        }

        /// <summary>
        /// Changes already written into CurrentObject.MetaData by the next-status and start-status
        /// handlers stay in the object after cancelling.
        /// </summary>
        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Validates the type, copies the controls into CurrentObject and saves it. The early
        /// return still runs finally, which shows errors and keeps the dialog open, or otherwise
        /// closes it with OK.
        /// </summary>
        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                // Selecting None is rejected; the error added here is shown by finally.
                if (cmbSanadType.SelectedValue != null && (Document)cmbSanadType.SelectedValue == Document.None)
                {
                    res.AddError("لطفا از سربرگ اطلاعات عمومی، نوع سند را انتخاب نمایید");
                    return;
                }

                // A new record gets its Guid here, just before SaveAsync.
                if (CurrentObject.Guid == Guid.Empty)
                {
                    CurrentObject.Guid = Guid.NewGuid();
                }

                CurrentObject.Name = txtName.Text;
                CurrentObject.AsType = (Document)cmbSanadType.SelectedValue;
                CurrentObject.Description = txtDescription.Text;
                CurrentObject.Modified = DateTime.Now;
                CurrentObject.Status = true;
                CurrentObject.ServerStatus = ServerStatusForClient.NotSaved;

                CurrentObject.MetaData ??= new SanadStatusReportMetaData();
                CurrentObject.MetaData.ForeColor = ucForeColorColor.HexColor;
                CurrentObject.MetaData.SmsManager ??= new SanadStatusReportSms();
                CurrentObject.MetaData.SmsManager.IsSendSms = chbIsSendSms.Checked;
                CurrentObject.MetaData.SmsManager.MessagePattern = txtPayamakPattern.Text;
                // The index is cast back to the enum, which works because the combo was filled in
                // Enum.GetValues order.
                CurrentObject.MetaData.SmsManager.SendStatus = (PayamakSendStatus)cmbPayamakSendStatus.SelectedIndex;

                // A value of zero or less clears ErrorMinutes and leaves the stored ErrorPriod
                // unchanged.
                if (txtErrorPriod.Value <= 0)
                {
                    CurrentObject.ErrorMinutes = 0;
                }
                else
                {
                    // Stores the unit and converts the value to minutes, e.g. 3 hours gives 180
                    // and 2 days gives 2880; the maximum, 120 days, gives 172800.
                    CurrentObject.MetaData.ErrorPriod = (short)cmbErrorPeriod.SelectedIndex;
                    switch (CurrentObject.MetaData.ErrorPriod)
                    {
                        case 0:
                            CurrentObject.ErrorMinutes = (int)txtErrorPriod.Value;
                            break;
                        case 1:
                            CurrentObject.ErrorMinutes = (int)txtErrorPriod.Value * 60;
                            break;
                        case 2:
                            CurrentObject.ErrorMinutes = (int)txtErrorPriod.Value * 60 * 24;
                            break;
                    }
                }

                // The picture record goes to SaveAsync together with the record itself; it is null
                // when no picture was loaded or picked.
                res.AddReturnedValue(await CurrentObject.SaveAsync(system, true, _picFileInfo));

                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // With errors the messages are shown and the form stays open for correction;
                // without errors the dialog closes with OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Only one of the three panels is visible at a time; the top-down flow panel skips hidden
        /// controls, so the visible panel moves to the top.
        /// </summary>
        private void lblPublicInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlOtherInfo.Visible = pnlSms.Visible = false;
                pnlPublicInfo.Visible = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblOtherInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlPublicInfo.Visible = pnlSms.Visible = false;
                pnlOtherInfo.Visible = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblSms_Click(object sender, EventArgs e)
        {
            try
            {
                pnlOtherInfo.Visible = pnlPublicInfo.Visible = false;
                pnlSms.Visible = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared hover highlight for all three side labels.
        /// </summary>
        private void lblPublicInfo_MouseEnter(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = Color.FromArgb(65, 81, 220);
        }

        /// <summary>
        /// Restores the designer's label color, 98, 116, 125.
        /// </summary>
        private void lblPublicInfo_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = Color.FromArgb(98, 116, 125);
        }

        /// <summary>
        /// The pattern and send-mode controls can be edited only while SMS sending is checked.
        /// </summary>
        private void chbIsSendSms_CheckedChanged(object sender, EventArgs e)
        {
            pnlSmsPattern.Enabled = chbIsSendSms.Checked;
        }
        #endregion
    }
}
