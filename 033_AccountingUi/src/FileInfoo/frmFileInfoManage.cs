/*
 * Edits one file-attachment record in a Windows Forms dialog. The constructor wires drag-and-drop
 * and starts a background task that loads the record's fields and preview image onto the controls
 * once the window handle exists. Choosing a file with the open dialog, dropping one through the
 * helper, or clearing it with the remove picture sets selectedFilePath and runs
 * UpdateFileInfoAsync, which rebuilds the record from that file and refreshes its size, CRC and
 * preview. Confirming copies the title and description into the record, asks before saving an
 * edited record, saves it and closes with OK. Closing the form triggers Dispose, which cancels the
 * load and unhooks the helper's events.
 */
using AccountingDal.Settings;
using AccountingUi.Assistance;
using EntityCache.Business;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.IO;
using System.Drawing;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.FileInfoo;

public class frmFileInfoManage : AccountingBaseForm
{
    public FileInfoBusiness CurrentObject { get; private set; }
    /// <summary>
    /// Set at the start of Dispose so background work and late callbacks stop even before the base
    /// form reports itself disposed; IsDisposed combines it with the base flag.
    /// </summary>
    private bool _isDisposed;

    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    /// <summary>
    /// Cancels the initial load. It is created in the constructor with a 60-second timeout, so the
    /// wait for a window handle gives up after that time, and Dispose cancels it as well.
    /// </summary>
    private CancellationTokenSource _setDataToken;
    /// <summary>
    /// An empty string means no file is chosen, and UpdateFileInfoAsync treats it as a cleared
    /// selection.
    /// </summary>
    private string selectedFilePath = "";

    private System.ComponentModel.IContainer components;
    private UcGroupBox ucGroupBox1;
    internal TextBox txtTitle;
    internal Label Label1;
    internal TextBox txtDescription;
    internal Label Label4;
    private UcButtons btn_cancel;
    private UcButtons btnSabt;
    internal Label label7;
    internal Label label2;
    internal RadioButton rbtnDisableCompression;
    internal RadioButton rbtnGZip;
    internal RadioButton rbtnBrotli;
    internal TextBox txtFileName;
    internal Label label3;
    private UcButtons btnSelectFile;
    internal Label lblFileSize;
    private PictureBox picRemove;
    internal Label lblCrc;
    private LinkLabel lblLink;
    internal PictureBox PIC;

    /// <summary>
    /// Runs off the UI thread. It fetches the preview image first, then polls every 100 ms until
    /// the handle exists, and posts all control updates through BeginInvoke because controls may
    /// only be touched on the thread that created them. The loop posts once and breaks, or exits
    /// without posting if the form is disposed or the token fires, for example after 60 seconds
    /// with no handle.
    /// </summary>
    private async Task SetDataAsync(CancellationToken token)
    {
        try
        {
            var image = await FileInfoCreator.GetImageFromFileInfo(CurrentObject);

            while (IsDisposed == false && token.IsCancellationRequested == false)
            {
                if (this.IsHandleCreated == false)
                {
                    // BeginInvoke needs a created handle, so the loop keeps waiting here on a pool
                    // thread until the check above passes.
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    continue;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                this.BeginInvoke(() =>
                {
                    // Checked again inside the callback because the form may close between posting
                    // the callback and running it.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        txtTitle.Text = CurrentObject?.Title ?? "";
                        lblLink.Text = CurrentObject?.Url ?? "";
                        txtDescription.Text = CurrentObject?.Description ?? "";
                        txtFileName.Text = CurrentObject?.FileName ?? "";
                        lblFileSize.Text = FileInfoReportBusiness.FormatBytes(CurrentObject.FileLen);
                        lblCrc.Text = $"CRC: {CurrentObject.Crc}";
                        
                        // A null image leaves the picture box as it was rather than clearing it.
                        if (image != null)
                        {
                            PIC.Image = image;
                        }

                        // The radio buttons are disabled in the designer, so they only display the
                        // stored mode; a value outside the three cases checks none of them here.
                        var compressMode = CurrentObject?.CompressMode ?? ENCompressedMode.Disable;
                        switch (compressMode)
                        {
                            case ENCompressedMode.Disable:
                                rbtnDisableCompression.Checked = true;
                                break;
                            case ENCompressedMode.GZip:
                                rbtnGZip.Checked = true;
                                break;
                            case ENCompressedMode.Brotli:
                                rbtnBrotli.Checked = true;
                                break;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                break;
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Runs on the UI thread from the handlers and writes controls directly. An empty path resets
    /// the file name, size and CRC fields and returns without touching the record. Otherwise
    /// CreateFileInfo gets the record and the file path together with the record's own compression
    /// mode, entity guid and part, and the display then reads FileLen and Crc back from the record.
    /// </summary>
    private async Task UpdateFileInfoAsync()
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

        try
        {
            if (string.IsNullOrEmpty(selectedFilePath))
            {
                txtFileName.Text = Utilities.GetTranslate("هیچ فایلی انتخاب نشده است.");
                lblFileSize.Text = lblCrc.Text = "---";
                return;
            }

            FileInfo fileInfo = new FileInfo(selectedFilePath);

            res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(
                ContextGuid,
                CurrentObject,
                fileInfo.FullName,
                CurrentObject.CompressMode,
                CurrentObject.EntityGuid,
                CurrentObject.Part));

            if (res.HasError == false)
            {
                txtFileName.Text = fileInfo.FullName;

                var image = await FileInfoCreator.GetImageFromFileInfo(CurrentObject);

                lblFileSize.Text = FileInfoReportBusiness.FormatBytes(CurrentObject.FileLen);
                lblCrc.Text = $"CRC: {CurrentObject.Crc}";
                if (image != null)
                {
                    PIC.Image = image;
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        finally
        {
            // Runs after both a failed create and an exception; clearing the path means the next
            // open dialog starts without a stored directory.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, title: "پیغام سیستم", memberName: nameof(UpdateFileInfoAsync));

                txtFileName.Text = "خطا در نمایش اطلاعات فایل";
                selectedFilePath = "";
            }
        }
    }

    /// <summary>
    /// Handles drag, drop and paste; its FilePathChanged event feeds a path into the same update as
    /// the open-file button.
    /// </summary>
    public AccountingUi.Ui.Accounting.Payment.FileInfo.FileDragDropPasteHandler Helper { get; private set; }

    private async Task Helper_FilePathChanged(string obj)
    {
        try
        {
            selectedFilePath = obj;
            await UpdateFileInfoAsync();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Guarded by _isDisposed so repeated calls, such as FormClosed followed by a later Dispose,
    /// return early. The token is cancelled before it is disposed so SetDataAsync stops, and the
    /// handlers are detached so the helper no longer references the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            _setDataToken?.Cancel();
            _setDataToken?.Dispose();
            _setDataToken = null;

            if (Helper != null)
            {
                Helper.FilePathChanged -= Helper_FilePathChanged;
                this.DragEnter -= Helper.HandleDragEnter;
                this.DragDrop -= Helper.HandleDragDropAsync;
                Helper = null;
            }

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// CurrentObject is assigned after InitializeComponent and before the load task starts, because
    /// that task reads it. The task is started with Task.Run and not awaited, so its failures are
    /// logged inside SetDataAsync.
    /// </summary>
    public frmFileInfoManage(string contextGuid, FileInfoBusiness cls)
        : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            CurrentObject = cls;

            this.AllowDrop = true;
            Helper = new AccountingUi.Ui.Accounting.Payment.FileInfo.FileDragDropPasteHandler();
            Helper.FilePathChanged += Helper_FilePathChanged;
            this.DragEnter += Helper.HandleDragEnter;
            this.DragDrop += Helper.HandleDragDropAsync;

            _setDataToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var token = _setDataToken.Token;
            Task.Run(() => SetDataAsync(token));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// The button is disabled during the save, so a second click or F5 returns at the first check.
    /// Declining the confirmation leaves through finally with no error and keeps the form open. A
    /// save error is shown and also keeps it open, so only a successful save sets OK and closes.
    /// </summary>
    private async void btnSabt_OnClick(object sender, EventArgs e)
    {
        if (btnSabt.Enabled == false)
            return;

        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        bool declined = false;

        try
        {
            btnSabt.Enabled = false;
            CurrentObject.Title = txtTitle.Text;
            CurrentObject.Description = txtDescription.Text;

            // Only records marked Edited ask for confirmation; any other change state saves
            // directly.
            if (CurrentObject.ChangeStatus == EntityChangeSt.Edited)
            {
                var msg = Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟");
                FrmShowErrorMessage fr = new FrmShowErrorMessage(ContextGuid, msg, Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo);

                if (fr.ShowDialog(this) != DialogResult.Yes)
                {
                    declined = true;
                    return;
                }
            }

            res.AddReturnedValue(await CurrentObject.SaveAsync(system, 10, true));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        finally
        {
            btnSabt.Enabled = true;

            if (res.HasError && IsDisposed == false)
                await this.ShowReturnedSavedFuncInfoAsync(res, title: "پیغام سیستم", memberName: nameof(btnSabt_OnClick));

            if (IsDisposed == false && res.HasError == false && declined == false)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    /// <summary>
    /// Passes each key to the helper first, then Escape cancels and closes the form and F5 clicks
    /// the confirm button.
    /// </summary>
    private async void frmUserNew_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            Helper.OnKeyDown(sender, e);
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if (e.KeyCode == Keys.F5)
            {
                btnSabt.PerformClick();
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Disposes right after close, which also covers dialogs shown modally, where closing alone
    /// does not dispose the form.
    /// </summary>
    private void frmUserNew_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// Shared by the text boxes to highlight the focused one with the configured colour;
    /// txtName_Leave restores it.
    /// </summary>
    private void txtName_Enter(object sender, EventArgs e)
    {
        try
        {
            TextBox tx = sender as TextBox;
            if (tx == null) return;
            tx.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async void btnSelectFile_OnClick(object sender, EventArgs e)
    {
        try
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(selectedFilePath))
                {
                    // An invalid stored path must not block the dialog, so setting the initial
                    // directory is simply skipped.
                    try { ofd.InitialDirectory = System.IO.Path.GetDirectoryName(selectedFilePath); } catch { }
                }
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    selectedFilePath = ofd.FileName;
                    await UpdateFileInfoAsync();
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Clearing the path makes UpdateFileInfoAsync reset the file fields; the record itself is not
    /// changed here.
    /// </summary>
    private async void picRemove_Click(object sender, EventArgs e)
    {
        try
        {
            selectedFilePath = "";
            await UpdateFileInfoAsync();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void txtName_Leave(object sender, EventArgs e)
    {
        try
        {
            TextBox tx = sender as TextBox;
            if (tx == null) return;
            tx.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Enter moves to the next control like Tab. The multiline description box is not wired to this
    /// handler, so Enter there still adds a line.
    /// </summary>
    private void txtName_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (!(sender is TextBox)) return;
            if (e.KeyCode != Keys.Enter) return;
            SendKeys.Send("{Tab}");
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Empty text and the placeholder are skipped; otherwise the text is opened through the
            // shell, so its default handler opens it.
            if (string.IsNullOrEmpty(lblLink.Text) || lblLink.Text == "---")
                return;

            System.Diagnostics.Process.Start(new ProcessStartInfo(lblLink.Text) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// In this layout the three compression radio buttons are disabled and only display the mode,
    /// the file name box is read-only, and the dialog has a fixed border with no minimize or
    /// maximize box.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFileInfoManage));
        this.txtDescription = new TextBox();
        this.Label4 = new Label();
        this.txtTitle = new TextBox();
        this.Label1 = new Label();
        this.ucGroupBox1 = new UcGroupBox();
        this.btn_cancel = new UcButtons();
        this.btnSabt = new UcButtons();
        this.label7 = new Label();
        this.label2 = new Label();
        this.rbtnDisableCompression = new RadioButton();
        this.rbtnGZip = new RadioButton();
        this.rbtnBrotli = new RadioButton();
        this.txtFileName = new TextBox();
        this.label3 = new Label();
        this.btnSelectFile = new UcButtons();
        this.lblFileSize = new Label();
        this.picRemove = new PictureBox();
        this.lblCrc = new Label();
        this.lblLink = new LinkLabel();
        this.PIC = new PictureBox();
        ((System.ComponentModel.ISupportInitialize)this.picRemove).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.PIC).BeginInit();
        this.SuspendLayout();
        // 
        // txtDescription
        // 
        this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtDescription.Font = new Font("B Yekan", 9.75f);
        this.txtDescription.ForeColor = Color.FromArgb(98, 116, 125);
        this.txtDescription.Location = new Point(12, 158);
        this.txtDescription.Multiline = true;
        this.txtDescription.Name = "txtDescription";
        this.txtDescription.ScrollBars = ScrollBars.Vertical;
        this.txtDescription.Size = new Size(374, 100);
        this.txtDescription.TabIndex = 9;
        this.txtDescription.Enter += new EventHandler(this.txtName_Enter);
        this.txtDescription.Leave += new EventHandler(this.txtName_Leave);
        // 
        // Label4
        // 
        this.Label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label4.AutoSize = true;
        this.Label4.BackColor = Color.FromArgb(249, 250, 255);
        this.Label4.Font = new Font("B Yekan", 9.75f);
        this.Label4.ForeColor = Color.FromArgb(98, 116, 125);
        this.Label4.Location = new Point(390, 161);
        this.Label4.Name = "Label4";
        this.Label4.Size = new Size(68, 20);
        this.Label4.TabIndex = 10;
        this.Label4.Text = "[توضیحات]:";
        this.Label4.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // txtTitle
        // 
        this.txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtTitle.Font = new Font("B Yekan", 9.75f);
        this.txtTitle.ForeColor = Color.FromArgb(98, 116, 125);
        this.txtTitle.Location = new Point(12, 16);
        this.txtTitle.Name = "txtTitle";
        this.txtTitle.Size = new Size(374, 27);
        this.txtTitle.TabIndex = 3;
        this.txtTitle.Enter += new EventHandler(this.txtName_Enter);
        this.txtTitle.KeyDown += new KeyEventHandler(this.txtName_KeyDown);
        this.txtTitle.Leave += new EventHandler(this.txtName_Leave);
        // 
        // Label1
        // 
        this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label1.AutoSize = true;
        this.Label1.BackColor = Color.FromArgb(249, 250, 255);
        this.Label1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.Label1.ForeColor = Color.FromArgb(98, 116, 125);
        this.Label1.Location = new Point(407, 19);
        this.Label1.Name = "Label1";
        this.Label1.Size = new Size(51, 20);
        this.Label1.TabIndex = 2;
        this.Label1.Text = "[عنوان]:";
        this.Label1.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // ucGroupBox1
        // 
        this.ucGroupBox1.BackColor = Color.Transparent;
        this.ucGroupBox1.DisplayFont = new Font("B Yekan", 12.25f);
        this.ucGroupBox1.Dock = DockStyle.Fill;
        this.ucGroupBox1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.ucGroupBox1.HeadHeight = 30;
        this.ucGroupBox1.IsShowHeader = false;
        this.ucGroupBox1.Location = new Point(0, 0);
        this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
        this.ucGroupBox1.Name = "ucGroupBox1";
        this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
        this.ucGroupBox1.Size = new Size(465, 561);
        this.ucGroupBox1.TabIndex = 0;
        this.ucGroupBox1.Title = "[مشخصات عمومی]";
        // 
        // btn_cancel
        // 
        this.btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btn_cancel.BackColor = Color.FromArgb(249, 250, 255);
        this.btn_cancel.CornerType = EnButtonCornerType.Rounded;
        this.btn_cancel.Cursor = Cursors.Hand;
        this.btn_cancel.DisplayText = "[انصراف](Esc)";
        this.btn_cancel.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btn_cancel.Id = 0;
        this.btn_cancel.IsShowMoreDetails = false;
        this.btn_cancel.Location = new Point(9, 521);
        this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
        this.btn_cancel.Name = "btn_cancel";
        this.btn_cancel.RightToLeft = RightToLeft.Yes;
        this.btn_cancel.Size = new Size(156, 30);
        this.btn_cancel.TabIndex = 154;
        this.btn_cancel.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.btn_cancel.Type = EnButtonType.Default;
        this.btn_cancel.OnClick += new UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
        // 
        // btnSabt
        // 
        this.btnSabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btnSabt.BackColor = Color.FromArgb(249, 250, 255);
        this.btnSabt.CornerType = EnButtonCornerType.Rounded;
        this.btnSabt.Cursor = Cursors.Hand;
        this.btnSabt.DisplayText = "[تایید](F5)";
        this.btnSabt.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnSabt.Id = 0;
        this.btnSabt.IsShowMoreDetails = false;
        this.btnSabt.Location = new Point(168, 521);
        this.btnSabt.Margin = new Padding(4, 5, 4, 5);
        this.btnSabt.Name = "btnSabt";
        this.btnSabt.RightToLeft = RightToLeft.Yes;
        this.btnSabt.Size = new Size(284, 30);
        this.btnSabt.TabIndex = 2;
        this.btnSabt.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.btnSabt.Type = EnButtonType.Primary;
        this.btnSabt.OnClick += new UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
        // 
        // label7
        // 
        this.label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label7.AutoSize = true;
        this.label7.BackColor = Color.FromArgb(249, 250, 255);
        this.label7.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.label7.ForeColor = Color.FromArgb(98, 116, 125);
        this.label7.Location = new Point(408, 48);
        this.label7.Name = "label7";
        this.label7.Size = new Size(50, 20);
        this.label7.TabIndex = 2;
        this.label7.Text = "[URL]:";
        this.label7.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label2
        // 
        this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label2.AutoSize = true;
        this.label2.BackColor = Color.FromArgb(249, 250, 255);
        this.label2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.label2.ForeColor = Color.FromArgb(98, 116, 125);
        this.label2.Location = new Point(373, 79);
        this.label2.Name = "label2";
        this.label2.Size = new Size(85, 20);
        this.label2.TabIndex = 2;
        this.label2.Text = "[فشرده سازی]:";
        this.label2.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // rbtnDisableCompression
        // 
        this.rbtnDisableCompression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.rbtnDisableCompression.AutoSize = true;
        this.rbtnDisableCompression.BackColor = Color.FromArgb(249, 250, 255);
        this.rbtnDisableCompression.Cursor = Cursors.Hand;
        this.rbtnDisableCompression.Enabled = false;
        this.rbtnDisableCompression.ForeColor = Color.FromArgb(98, 116, 125);
        this.rbtnDisableCompression.Location = new Point(273, 77);
        this.rbtnDisableCompression.Name = "rbtnDisableCompression";
        this.rbtnDisableCompression.Size = new Size(77, 24);
        this.rbtnDisableCompression.TabIndex = 155;
        this.rbtnDisableCompression.Text = "[غیرفعال]";
        this.rbtnDisableCompression.UseVisualStyleBackColor = false;
        // 
        // rbtnGZip
        // 
        this.rbtnGZip.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.rbtnGZip.AutoSize = true;
        this.rbtnGZip.BackColor = Color.FromArgb(249, 250, 255);
        this.rbtnGZip.Cursor = Cursors.Hand;
        this.rbtnGZip.Enabled = false;
        this.rbtnGZip.ForeColor = Color.FromArgb(98, 116, 125);
        this.rbtnGZip.Location = new Point(151, 77);
        this.rbtnGZip.Name = "rbtnGZip";
        this.rbtnGZip.Size = new Size(56, 24);
        this.rbtnGZip.TabIndex = 155;
        this.rbtnGZip.Text = "GZip";
        this.rbtnGZip.UseVisualStyleBackColor = false;
        // 
        // rbtnBrotli
        // 
        this.rbtnBrotli.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.rbtnBrotli.AutoSize = true;
        this.rbtnBrotli.BackColor = Color.FromArgb(249, 250, 255);
        this.rbtnBrotli.Cursor = Cursors.Hand;
        this.rbtnBrotli.Enabled = false;
        this.rbtnBrotli.ForeColor = Color.FromArgb(98, 116, 125);
        this.rbtnBrotli.Location = new Point(12, 77);
        this.rbtnBrotli.Name = "rbtnBrotli";
        this.rbtnBrotli.Size = new Size(57, 24);
        this.rbtnBrotli.TabIndex = 155;
        this.rbtnBrotli.Text = "Brotli";
        this.rbtnBrotli.UseVisualStyleBackColor = false;
        // 
        // txtFileName
        // 
        this.txtFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtFileName.Font = new Font("B Yekan", 9.75f);
        this.txtFileName.ForeColor = Color.FromArgb(98, 116, 125);
        this.txtFileName.Location = new Point(76, 105);
        this.txtFileName.Name = "txtFileName";
        this.txtFileName.ReadOnly = true;
        this.txtFileName.Size = new Size(310, 27);
        this.txtFileName.TabIndex = 3;
        this.txtFileName.Enter += new EventHandler(this.txtName_Enter);
        this.txtFileName.KeyDown += new KeyEventHandler(this.txtName_KeyDown);
        this.txtFileName.Leave += new EventHandler(this.txtName_Leave);
        // 
        // label3
        // 
        this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label3.AutoSize = true;
        this.label3.BackColor = Color.FromArgb(249, 250, 255);
        this.label3.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.label3.ForeColor = Color.FromArgb(98, 116, 125);
        this.label3.Location = new Point(396, 108);
        this.label3.Name = "label3";
        this.label3.Size = new Size(62, 20);
        this.label3.TabIndex = 2;
        this.label3.Text = "[نام فایل]:";
        this.label3.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // btnSelectFile
        // 
        this.btnSelectFile.BackColor = Color.FromArgb(249, 250, 255);
        this.btnSelectFile.CornerType = EnButtonCornerType.Square;
        this.btnSelectFile.Cursor = Cursors.Hand;
        this.btnSelectFile.DisplayText = "...";
        this.btnSelectFile.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.btnSelectFile.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnSelectFile.Id = 0;
        this.btnSelectFile.IsShowMoreDetails = true;
        this.btnSelectFile.Location = new Point(45, 105);
        this.btnSelectFile.Margin = new Padding(4, 5, 4, 5);
        this.btnSelectFile.Name = "btnSelectFile";
        this.btnSelectFile.RightToLeft = RightToLeft.Yes;
        this.btnSelectFile.Size = new Size(29, 27);
        this.btnSelectFile.TabIndex = 2;
        this.btnSelectFile.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.btnSelectFile.Type = EnButtonType.Default;
        this.btnSelectFile.OnClick += new UcButtons.OnClickEventHandler(this.btnSelectFile_OnClick);
        // 
        // lblFileSize
        // 
        this.lblFileSize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.lblFileSize.BackColor = Color.FromArgb(249, 250, 255);
        this.lblFileSize.Font = new Font("B Yekan", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.lblFileSize.ForeColor = Color.FromArgb(98, 116, 125);
        this.lblFileSize.Location = new Point(243, 135);
        this.lblFileSize.Name = "lblFileSize";
        this.lblFileSize.Size = new Size(143, 20);
        this.lblFileSize.TabIndex = 2;
        this.lblFileSize.Text = "---";
        this.lblFileSize.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // picRemove
        // 
        this.picRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.picRemove.BackColor = Color.FromArgb(249, 250, 255);
        this.picRemove.Cursor = Cursors.Hand;
        this.picRemove.Image = AccountingUi.Properties.Resources.NP_close;
        this.picRemove.Location = new Point(12, 105);
        this.picRemove.Name = "picRemove";
        this.picRemove.Size = new Size(31, 27);
        this.picRemove.SizeMode = PictureBoxSizeMode.Zoom;
        this.picRemove.TabIndex = 156;
        this.picRemove.TabStop = false;
        this.picRemove.Click += new EventHandler(this.picRemove_Click);
        // 
        // lblCrc
        // 
        this.lblCrc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.lblCrc.BackColor = Color.FromArgb(249, 250, 255);
        this.lblCrc.Font = new Font("B Yekan", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.lblCrc.ForeColor = Color.FromArgb(98, 116, 125);
        this.lblCrc.Location = new Point(76, 135);
        this.lblCrc.Name = "lblCrc";
        this.lblCrc.Size = new Size(143, 20);
        this.lblCrc.TabIndex = 2;
        this.lblCrc.Text = "---";
        this.lblCrc.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblLink
        // 
        this.lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.lblLink.BackColor = Color.FromArgb(249, 250, 255);
        this.lblLink.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.lblLink.ForeColor = Color.FromArgb(98, 116, 125);
        this.lblLink.LinkColor = Color.FromArgb(98, 116, 125);
        this.lblLink.Location = new Point(12, 46);
        this.lblLink.Name = "lblLink";
        this.lblLink.Size = new Size(374, 24);
        this.lblLink.TabIndex = 157;
        this.lblLink.TabStop = true;
        this.lblLink.Text = "---";
        this.lblLink.TextAlign = ContentAlignment.MiddleLeft;
        this.lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
        // 
        // PIC
        // 
        this.PIC.BackColor = Color.FromArgb(249, 250, 255);
        this.PIC.BorderStyle = BorderStyle.FixedSingle;
        this.PIC.Cursor = Cursors.Default;
        this.PIC.Location = new Point(12, 265);
        this.PIC.Margin = new Padding(3, 4, 3, 4);
        this.PIC.Name = "PIC";
        this.PIC.Size = new Size(374, 247);
        this.PIC.SizeMode = PictureBoxSizeMode.Zoom;
        this.PIC.TabIndex = 158;
        this.PIC.TabStop = false;
        // 
        // frmFileInfoManage
        // 
        this.AutoScaleDimensions = new SizeF(8f, 20f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(465, 561);
        this.Controls.Add(this.PIC);
        this.Controls.Add(this.lblLink);
        this.Controls.Add(this.picRemove);
        this.Controls.Add(this.rbtnBrotli);
        this.Controls.Add(this.rbtnGZip);
        this.Controls.Add(this.rbtnDisableCompression);
        this.Controls.Add(this.btnSelectFile);
        this.Controls.Add(this.btnSabt);
        this.Controls.Add(this.btn_cancel);
        this.Controls.Add(this.txtDescription);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.lblCrc);
        this.Controls.Add(this.lblFileSize);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.Label1);
        this.Controls.Add(this.Label4);
        this.Controls.Add(this.txtFileName);
        this.Controls.Add(this.txtTitle);
        this.Controls.Add(this.ucGroupBox1);
        this.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.Margin = new Padding(4, 5, 4, 5);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmFileInfoManage";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "[مدیریت فایل]";
        this.FormClosed += new FormClosedEventHandler(this.frmUserNew_FormClosed);
        this.KeyDown += new KeyEventHandler(this.frmUserNew_KeyDown);
        ((System.ComponentModel.ISupportInitialize)this.picRemove).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.PIC).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
