/*
 * A dialog that creates or edits one WebHyperLink and saves it through a web API. The first
 * constructor starts a new link with a given order and preselects the first category, target and
 * enabled state; the second takes an existing link and loads its fields through FillForm. Saving,
 * by button or F5, copies the controls into the shared _Link and sends it with the stored
 * credentials, source and androidIme. The form then closes whatever the outcome. A chosen icon is
 * uploaded first, and the path the server returns is kept in _ImagePath until save writes it to
 * the link.
 */
using AccountingUi.SiteManagement.ApiConsumers;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.SiteManagement
{
    public partial class FRMHyperlink : AccountingBaseForm
    {
        /// <summary>
        /// Department id passed to the icon upload; only the new-link constructor sets it, so an
        /// edited link uploads with 0.
        /// </summary>
        short depId = 0;
        private ENSource _Ensource = ENSource.DynamicWebSite;
        WebHyperLink _Link;
        List<string> _Category = new List<string>();
        string _UserName = "";
        string _PassWord = "";
        /// <summary>
        /// Sent with both the save and the upload requests.
        /// </summary>
        long AndroidIme;
        /// <summary>
        /// Icon path or URL as returned by the upload; an empty string means no icon, and FillForm
        /// then loads no picture.
        /// </summary>
        private string _ImagePath = "";

        public FRMHyperlink(string contextGuid, short depId, int OrderID, List<string> Category, string UserName, String PassWord, ENSource eNSource, long androidIme) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                this.depId = depId;
                _UserName = UserName;
                _PassWord = PassWord;
                this._Ensource = eNSource;
                this.AndroidIme = androidIme;
                _Category = Category;

                _Link = new WebHyperLink();
                this.depId = depId;

                // NumOrderID accepts only 0 to 10000, so an OrderID outside that range throws
                // here; the catch logs it and the category, selection and title setup below is
                // skipped.
                NumOrderID.Value = OrderID;

                TxtTitle.Focus();
                foreach (string Cat in _Category)
                {
                    CmbCate.Items.Add(Cat);
                }
                // Setting SelectedIndex to 0 on an empty list would throw, hence the guard.
                if (_Category.Count != 0)
                    CmbCate.SelectedIndex = 0;

                // CmbTarget holds five fixed items and CmbEnable two (enabled first), so index 0
                // is always valid.
                CmbTarget.SelectedIndex = 0;
                CmbEnable.SelectedIndex = 0;

                this.Text = Utilities.GetTranslate(" افزودن پیوند جدید");

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMHyperlink(string contextGuid, WebHyperLink Link, List<string> Category, string UserName, string PassWord,  ENSource eNSource, long androidIme) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _UserName = UserName;
                _PassWord = PassWord;
                this._Ensource = eNSource;
                this.AndroidIme = androidIme;
                _Category = Category;
                TxtTitle.Focus();

                _Link = Link;
                foreach (string Cat in _Category)
                {
                    CmbCate.Items.Add(Cat);
                }
                FillForm();

                this.Text = Utilities.GetTranslate("ویرایش پیوند");

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void FillForm()
        {
            try
            {
                TxtTitle.Text = _Link.Title;
                TxtStyle.Text = _Link.Style;
                TxtURL.Text = _Link.Url;
                CmbTarget.Text = _Link.Target;
                // A stored order below 0 or above 10000 throws, and the catch then skips the
                // category, enable state and icon below.
                NumOrderID.Value = _Link.Order;
                // CmbCate is not a drop-down list, so a category missing from the supplied list
                // still shows as typed text.
                CmbCate.Text = _Link.Category;
                // Index 0 means enabled, the same mapping BtnACC_Click reads back.
                if (_Link.Enable)
                    CmbEnable.SelectedIndex = 0;
                else
                    CmbEnable.SelectedIndex = 1;

                _ImagePath = _Link.Icon;
                if (_ImagePath != "")
                {
                    Pic.LoadAsync(_ImagePath);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Shared Enter handler for TxtTitle, TxtURL and TxtStyle; it casts sender, so it works for
        /// whichever box raised it.
        /// </summary>
        private void TxtTitle_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).SelectAll();
                ((TextBox)sender).BackColor = System.Drawing.Color.Yellow;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TxtTitle_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Shared by CmbTarget and CmbCate; unlike the text box handlers it has no try block.
        /// </summary>
        private void CmbTarget_Enter(object sender, EventArgs e)
        {
            ((ComboBox)sender).SelectAll();
            ((ComboBox)sender).BackColor = System.Drawing.Color.Yellow;
        }

        private void CmbTarget_Leave(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = System.Drawing.Color.White;
        }

        private async void BtnACC_Click(object sender, EventArgs e)
        {
            // F5 reaches this through PerformClick, so the guard stops a save while the button is
            // hidden or disabled.
            if (!BtnACC.Visible || !BtnACC.Enabled)
                return;

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _Link.Title = PacketParser.Text.FixString(TxtTitle.Text);
                // CmbTarget is a drop-down list. An edited link whose stored target matches none of
                // its five fixed items has no selection, and then keeps its stored target.
                _Link.Target = CmbTarget.SelectedItem?.ToString() ?? _Link.Target;
                _Link.Url = PacketParser.Text.FixString(TxtURL.Text);
                _Link.Style = PacketParser.Text.FixString(TxtStyle.Text);
                _Link.Category = CmbCate.Text;
                // NumOrderID has no decimals and a 0 to 10000 range, so its text, for example
                // "25", always parses into a short.
                _Link.Order = short.Parse(NumOrderID.Value.ToString());
                _Link.Icon = _ImagePath;

                if (CmbEnable.SelectedIndex == 0)
                    _Link.Enable = true;
                else
                    _Link.Enable = false;

                // Status OK is the only success; any other status records the server's
                // description, sets Cancel and returns, and the finally block still shows the
                // error and closes.
                var webAppResultMessage = await HyperLinkApiConsumer.SaveAsync(new WebApiBaseEventArgs<WebHyperLink>(_Link, _UserName, _PassWord, _Ensource, AndroidIme));
                if (webAppResultMessage.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
                {
                    ret.AddError(EnSystem.Unknown, webAppResultMessage.Description, "", "BtnACC_Click");
                    DialogResult = DialogResult.Cancel;
                    return;

                }

                MessageBox.Show(Utilities.GetTranslate(" پیوند با موفقیت ثبت شد"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "BtnACC_Click");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on success, failure and exception alike, so the form always closes after a
                // save attempt, showing any recorded error first.
                if (ret.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم", "BtnACC_Click");
                this.Close();
            }
        }
        private void BTNCan_Click(object sender, EventArgs e)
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
        /// KeyPreview is on, so these keys are seen before the focused control. Enter moves to the
        /// next field, F5 saves and Esc cancels.
        /// </summary>
        private void FRMHyperlink_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        SendKeys.Send("{Tab}");
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        BtnACC.PerformClick();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMHyperlink_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gives the numeric box the same yellow focus highlight as the text boxes and combo boxes.
        /// </summary>
        private void NumOrderID_Enter(object sender, EventArgs e)
        {

            try
            {
                NumOrderID.BackColor = System.Drawing.Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void NumOrderID_Leave(object sender, EventArgs e)
        {
            try
            {
                NumOrderID.BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                LoadFromFilePic();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
     

        /// <summary>
        /// Runs as async void, so failures are only logged by its own catch and BtnAdd_Click never
        /// sees them.
        /// </summary>
        private async void LoadFromFilePic()
        {
            try
            {
                FDFace.Multiselect = false;
                FDFace.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
                if (FDFace.ShowDialog() == DialogResult.OK)
                {
                    var finfo = new FileInfo(FDFace.FileName);
                    var webApiBase = new WebApiBaseEventArgs<FileManagement_Parts>(FileManagement_Parts.HyperLinkImage, _UserName, _PassWord, _Ensource, AndroidIme);
                    // The whole file is read into memory and uploaded under the hyperlink-image
                    // part for depId.
                    var ret =await  DepartmentApiModel.FileCLient.CreateAsync(depId, webApiBase, finfo.Name, File.ReadAllBytes(finfo.FullName), FDFace.FileName,true);
                    // On OK, Data serves both as the preview source and as the path that save
                    // stores in the link's Icon; on failure _ImagePath keeps its previous value.
                    if (ret.value.HttpClietnStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Pic.LoadAsync(ret.value.Data);
                        _ImagePath = ret.value.Data;
                    }
                    else
                    {
                        var rett = new ReturnedSaveFuncInfo();
                        rett.AddError(EnSystem.Unknown, ret.value.Description, "", "LoadFromFilePic");
                        await this.ShowReturnedSavedFuncInfoAsync(rett, "", "LoadFromFilePic");
                    }

                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "LoadFromFilePic");
            }
        }

        /// <summary>
        /// Shows a placeholder and clears the path, so the next save sends an empty Icon.
        /// </summary>
        private void BtnDel_Click(object sender, EventArgs e)
        {
            Pic.Image = AccountingUi.Properties.Resources.no_camera_sign;
            _ImagePath = "";
        }
    }
}
