/*
 * Creates or edits a product group of service type, with a code, name, description and an optional
 * picture, in a right-to-left dialog. The constructor stores the group it is given and runs
 * SetDataAsync on a pool thread. SetDataAsync works out the code, waits for the window handle,
 * fills the text boxes through BeginInvoke, then starts LoadImageAsync to fetch the stored
 * picture. Three token sources, each timing out after one minute, guard the two loads and the
 * picture pick, and Dispose cancels all of them. OK copies the boxes back into the group, saves
 * it, and saves the picture record only after the group saves without error.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Assistance;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Hotel.RoomType
{
    public class frmRoomGroupCreate : AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose so that later calls return early and the background loops see the form as
        /// gone.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// The group shown and edited here; the loaders read it and the OK handler writes the text
        /// boxes back into it.
        /// </summary>
        private PrdGroupBusiness _cls;
        /// <summary>
        /// Picture record for the group: LoadImageAsync loads it, the first pick creates it if it
        /// is still null, the delete link clears it, and OK saves it when it is not null.
        /// </summary>
        private FileInfoBusiness _picFileInfo;

        private CancellationTokenSource _token;
        private CancellationTokenSource _tokenLoadPic;
        private CancellationTokenSource _tokenLoadImage;

        private System.ComponentModel.IContainer components = null;
        private UcGroupBox ucGroupBox1;
        internal LinkLabel LLAddPic;
        internal PictureBox PIC;
        internal LinkLabel LLDelPic;
        internal TextBox txtCode;
        internal Label Label3;
        internal TextBox txtDescription;
        internal TextBox txtName;
        internal Label Label2;
        internal Label Label1;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        internal OpenFileDialog FD;

        /// <summary>
        /// True once either the base form or this class's own Dispose has run; the background loops
        /// test it before they touch controls.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Runs its body only once because of the flag, and cancels each token source so pending
        /// loads stop at their next check. Errors are logged, not rethrown, because both the cancel
        /// button and the closed event call it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _token?.Cancel();
                _token = null;

                _tokenLoadPic?.Cancel();
                _tokenLoadPic = null;

                _tokenLoadImage?.Cancel();
                _tokenLoadImage = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task LoadImageAsync(CancellationToken token)
        {
            try
            {
                while (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every half second until the
                // handle exists and stops if the form is disposed or the one-minute token expires.
                while (!IsHandleCreated)
                {
                    await Task.Delay(500);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // A group whose Guid is empty has no stored file to look up.
                if (_cls.Guid == Guid.Empty)
                    return;

                var fileInfos = await FileInfoBusiness.GetAsync(ContextGuid, _cls.Guid, FileManagement_Parts.PersonalAvatar, default, "", false);

                // SingleOrDefault allows at most one avatar record per group, and a null list
                // leaves the field null.
                _picFileInfo = fileInfos?.SingleOrDefault();
                if (_picFileInfo != null && _picFileInfo.Status)
                {
                    // This runs on a pool thread, so the picture box is set on the window's thread.
                    var image = await FileInfoCreator.GetImageFromFileInfo(_picFileInfo);
                    BeginInvoke(new Action(() => PIC.Image = image));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A new group asks for the next code, an existing one keeps its own code, and a null group
        /// gives 0. The boxes are then filled on the UI thread, and the picture load starts under a
        /// fresh token after any earlier one is cancelled.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                while (IsDisposed || token.IsCancellationRequested)
                    return;

                long code = 0;

                if (_cls?.ChangeStatus == EntityChangeSt.New)
                    code = await PrdGroupBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty, token);
                else
                    code = _cls?.Code ?? 0;

                while (!IsHandleCreated)
                {
                    await Task.Delay(500);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Queued rather than awaited, so the picture load below can start before the boxes
                // are filled.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Appending an empty string turns the long into text, so 15 shows as "15".
                        txtCode.Text = code + "";
                        txtName.Text = _cls.Name;
                        txtDescription.Text = _cls.Description;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));


                _tokenLoadImage?.Cancel();
                _tokenLoadImage = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var Token = _tokenLoadImage.Token;

                Task.Run(() => LoadImageAsync(Token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Lets the user pick one image, wraps it in the group's picture record as a compressed
        /// avatar file, and shows it. Errors are collected in the returned info rather than thrown,
        /// so the caller can show them.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> LoadPicFromFileAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                while (IsDisposed || token.IsCancellationRequested)
                    return ret;

                while (!IsHandleCreated)
                {
                    await Task.Delay(500);

                    if (IsDisposed || token.IsCancellationRequested)
                        return ret;
                }

                BeginInvoke(new Action(() =>
                 {
                     try
                     {
                         FD.Multiselect = false;
                         FD.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
                     }
                     catch (Exception ex)
                     {
                         Log.Error(ex, "");
                     }
                 }));

                // If the dialog is cancelled, ret stays empty and the picture does not change.
                if (FD.ShowDialog(this) == DialogResult.OK)
                {
                    string FullFileName = FD.FileName;

                    // A loaded record is reused; otherwise a new one is made with a fresh Guid and
                    // tied to the group in the call below.
                    if (_picFileInfo == null)
                        _picFileInfo = new FileInfoBusiness(ContextGuid)
                        {
                            Guid = Guid.NewGuid()
                        };

                    ret.AddReturnedValue(await FileInfoCreator.CreateFileInfo(ContextGuid, _picFileInfo, FullFileName, ENCompressedMode.SmartZipCompress, _cls.Guid,
                         FileManagement_Parts.PersonalAvatar));
                    // On failure the picture box is left as it is, and the caller clears it when
                    // the result holds errors.
                    if (ret.HasError)
                        return ret;

                    if (_picFileInfo != null)
                        PIC.Image = await FileInfoCreator.GetImageFromFileInfo(_picFileInfo);
                    else
                        ret.AddError(Utilities.GetTranslate(@"خطا در ایجاد فایل تصویر چهره"));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The controls must exist before SetDataAsync writes into them. The data is fetched on a
        /// pool thread while the form opens.
        /// </summary>
        public frmRoomGroupCreate(string contextGuid, PrdGroupBusiness prdGroup) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                _cls = prdGroup;

                _token?.Cancel();

                _token = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var Token = _token.Token;

                Task.Run(() => SetDataAsync(Token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The link stays disabled while the pick runs and is enabled again in finally. Any error
        /// empties the picture box and shows the messages.
        /// </summary>
        private async void LLAddPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                LLAddPic.Enabled = false;

                _tokenLoadPic?.Cancel();

                _tokenLoadPic = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var Token = _tokenLoadPic.Token;

                // ConfigureAwait(true) resumes on the UI thread, so the finally block can touch
                // controls.
                res.AddReturnedValue(await LoadPicFromFileAsync(Token).ConfigureAwait(true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                LLAddPic.Enabled = true;

                if (res.HasError)
                {
                    PIC.Image = null;

                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
            }
        }

        private void LLDelPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                LLDelPic.Enabled = false;

                // Only the file inside the record is cleared; the record stays, so OK still saves
                // it.
                _picFileInfo?.ClearFile();
                PIC.Image = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                LLDelPic.Enabled = true;
            }
        }

        /// <summary>
        /// Enter moves to the next field, Escape cancels and F5 confirms. Any other key, and Enter
        /// as well because the first check stands apart, goes to the shared key handler.
        /// </summary>
        private async void frmRoomCreate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                    SendKeys.Send("{tab}");

                if (e.KeyCode == Keys.Escape)
                    this.btnCancel.PerformClick();
                else if (e.KeyCode == Keys.F5)
                    this.btnOk.PerformClick();
                else
                    await new KeyManagment(ContextGuid, this).PressAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposing closes the form without setting a DialogResult.
        /// </summary>
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            Dispose();
        }

        private void frmRoomGroupCreate_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Both code fields get the same parsed number, with 0 passed as the fallback.
                _cls.Code = Utilities.ParseToLong(txtCode.Text.Trim(), 0);
                _cls.FullCode = Utilities.ParseToLong(txtCode.Text.Trim(), 0);
                // Name gets the text after it passes through the slug and SKU fixer, while Slug
                // keeps the raw text.
                _cls.Name = PacketParser.Text.WordPressFixSlugOrSku(txtName.Text);
                _cls.Slug = txtName.Text;
                _cls.Description = txtDescription.Text;
                _cls.Type = EnProductType.Service;
                _cls.Status = true;

                // The picture record is saved only when the group save reports no error.
                res.AddReturnedValue(await _cls.SaveAsync(base.system, true, Priority.Low, true, false, 10, "")); if (!res.HasError && _picFileInfo != null) res.AddReturnedValue(await _picFileInfo.SaveAsync(base.system, 0, true, Priority.Low));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // On errors the dialog stays open and shows the messages; on success it returns OK
                // to the caller and closes.
                if (res.HasError)
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// KeyPreview is set so the form's KeyDown handler sees each key before the focused control
        /// does.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new UcGroupBox();
            this.LLAddPic = new LinkLabel();
            this.PIC = new PictureBox();
            this.LLDelPic = new LinkLabel();
            this.txtCode = new TextBox();
            this.Label3 = new Label();
            this.txtDescription = new TextBox();
            this.txtName = new TextBox();
            this.Label2 = new Label();
            this.Label1 = new Label();
            this.btnCancel = new UcButtons();
            this.btnOk = new UcButtons();
            this.FD = new OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new Point(3, 3);
            this.ucGroupBox1.Margin = new Padding(6, 8, 6, 8);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(562, 583);
            this.ucGroupBox1.TabIndex = 2;
            this.ucGroupBox1.Title = "[ثبت گروه اتاق]";
            // 
            // LLAddPic
            // 
            this.LLAddPic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LLAddPic.AutoSize = true;
            this.LLAddPic.BackColor = Color.Transparent;
            this.LLAddPic.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.LLAddPic.Location = new Point(300, 531);
            this.LLAddPic.Margin = new Padding(6, 0, 6, 0);
            this.LLAddPic.Name = "LLAddPic";
            this.LLAddPic.Size = new Size(133, 25);
            this.LLAddPic.TabIndex = 3;
            this.LLAddPic.TabStop = true;
            this.LLAddPic.Text = "[افزودن تصویر]";
            this.LLAddPic.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LLAddPic_LinkClicked);
            // 
            // PIC
            // 
            this.PIC.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PIC.BackColor = Color.Transparent;
            this.PIC.BorderStyle = BorderStyle.FixedSingle;
            this.PIC.Location = new Point(20, 346);
            this.PIC.Margin = new Padding(6, 6, 6, 6);
            this.PIC.Name = "PIC";
            this.PIC.Size = new Size(398, 171);
            this.PIC.SizeMode = PictureBoxSizeMode.Zoom;
            this.PIC.TabIndex = 18;
            this.PIC.TabStop = false;
            // 
            // LLDelPic
            // 
            this.LLDelPic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LLDelPic.AutoSize = true;
            this.LLDelPic.BackColor = Color.Transparent;
            this.LLDelPic.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.LLDelPic.Location = new Point(20, 531);
            this.LLDelPic.Margin = new Padding(6, 0, 6, 0);
            this.LLDelPic.Name = "LLDelPic";
            this.LLDelPic.Size = new Size(119, 25);
            this.LLDelPic.TabIndex = 4;
            this.LLDelPic.TabStop = true;
            this.LLDelPic.Text = "[حذف تصویر]";
            this.LLDelPic.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LLDelPic_LinkClicked);
            // 
            // txtCode
            // 
            this.txtCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtCode.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.txtCode.Location = new Point(20, 77);
            this.txtCode.Margin = new Padding(6, 5, 6, 5);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new Size(397, 30);
            this.txtCode.TabIndex = 7;
            // 
            // Label3
            // 
            this.Label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.Label3.Location = new Point(430, 82);
            this.Label3.Margin = new Padding(6, 0, 6, 0);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(62, 32);
            this.Label3.TabIndex = 24;
            this.Label3.Text = "[کد :]";
            this.Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDescription.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.txtDescription.Location = new Point(20, 182);
            this.txtDescription.Margin = new Padding(6, 5, 6, 5);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new Size(397, 152);
            this.txtDescription.TabIndex = 1;
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.txtName.Location = new Point(20, 129);
            this.txtName.Margin = new Padding(6, 5, 6, 5);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(397, 30);
            this.txtName.TabIndex = 0;
            // 
            // Label2
            // 
            this.Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.Label2.Location = new Point(443, 204);
            this.Label2.Margin = new Padding(6, 0, 6, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(108, 32);
            this.Label2.TabIndex = 23;
            this.Label2.Text = "[توضیحات :]";
            this.Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label1
            // 
            this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.Label1.Location = new Point(430, 138);
            this.Label1.Margin = new Padding(6, 0, 6, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(122, 32);
            this.Label1.TabIndex = 20;
            this.Label1.Text = "[عنوان گروه :]";
            this.Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.CornerType = EnButtonCornerType.None;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new Point(20, 595);
            this.btnCancel.Margin = new Padding(6, 8, 6, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new Size(202, 55);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = EnButtonType.Normal;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.None;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(246, 595);
            this.btnOk.Margin = new Padding(6, 8, 6, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(278, 55);
            this.btnOk.TabIndex = 5;
            this.btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = EnButtonType.Accept;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // FD
            // 
            this.FD.Title = "تصویر گروه کالا را انتخاب نمایید";
            // 
            // frmRoomGroupCreate
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(252, 252, 255);
            this.ClientSize = new Size(566, 658);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.LLAddPic);
            this.Controls.Add(this.PIC);
            this.Controls.Add(this.LLDelPic);
            this.Controls.Add(this.ucGroupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRoomGroupCreate";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmRoomGroupCreate_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmRoomCreate_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
