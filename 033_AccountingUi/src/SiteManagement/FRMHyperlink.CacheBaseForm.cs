/*
 * A dialog that adds or edits one hyperlink of a department site and saves it through
 * HyperLinkApiConsumer. The add constructor starts from a new link with a given display order and
 * selects the first category, target and enabled state. The edit constructor fills the fields from
 * an existing link through FillForm. The save button, or F5, copies the fields into that link and
 * posts it along with the user name, password, source and AndroidIme. The image button uploads a
 * picture at once, and the form closes after each save attempt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Net;
using DevComponents.DotNetBar;
using FormCustom.Cache;
using Serilog;
using PacketParser;
using AccountingUi;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs.WebApi;
using PacketParser.Entities;
using AccountingUi.SiteManagement.ApiConsumers;
using AccountingUi.Properties;
using PacketParser.DepartmentApiModel;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.SiteManagement
{
    public class FRMHyperlink : CacheBaseForm
    {
        /// <summary>
        /// Department id passed to FileCLient.CreateAsync when an image is uploaded.
        /// </summary>
        private short depId;
        /// <summary>
        /// Category names offered in CmbCate; the caller's list object is kept by reference.
        /// </summary>
        private List<string> _Category = new List<string>();
        /// <summary>
        /// The link the form writes to: a new object when adding, or the caller's object when
        /// editing.
        /// </summary>
        private WebHyperLink _Link;
        /// <summary>
        /// The user name and password below are passed into every request model this form builds.
        /// </summary>
        private string _UserName = "";
        private string _PassWord = "";
        /// <summary>
        /// Icon address sent on save. It holds the stored icon when editing, the server address
        /// after an upload, and an empty string after the icon is deleted.
        /// </summary>
        private string _ImagePath = "";
        /// <summary>
        /// Passed unchanged into every request model, together with the user name, password and
        /// source.
        /// </summary>
        private long AndroidIme;
        /// <summary>
        /// Source value sent with each request; it stays None until a constructor sets it.
        /// </summary>
        private ENSource _Ensource = ENSource.None;

        private IContainer components;
        private PanelEx panelEx1;
        private ButtonX BtnACC;
        private ButtonX BTNCan;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private Label labelX7;
        private Label labelX6;
        private Label labelX4;
        private Label labelX3;
        private Label labelX2;
        private Label labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtTitle;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtStyle;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtURL;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbCate;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbTarget;
        private DevComponents.Editors.ComboItem CMBBlanck;
        private DevComponents.Editors.ComboItem CmbParent;
        private DevComponents.Editors.ComboItem CmbSearch;
        private DevComponents.Editors.ComboItem CmbSelf;
        private DevComponents.Editors.ComboItem CmbType;
        private NumericUpDown NumOrderID;
        private Label labelX5;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbEnable;
        private DevComponents.Editors.ComboItem CMBEn;
        private DevComponents.Editors.ComboItem CMBUnEn;
        private Button BtnAdd;
        private Button BtnDel;
        private PictureBox Pic;
        private OpenFileDialog FDFace;

        #region Constructor
        /// <summary>
        /// Constructor for adding a new link. OrderID becomes the initial display order and must
        /// lie between 0 and 10000, or setting NumOrderID throws and the exception is only logged.
        /// </summary>
        public FRMHyperlink(string contextGuid, short depId, int OrderID, List<string> Category, string UserName, string PassWord, ENSource eNSource, long androidIme)
        : base(contextGuid)
        {
            // Any exception from here on is only logged, so the form can still open with some
            // fields unset.
            try
            {
                InitializeComponent();
                this.depId = depId;
                _UserName = UserName;
                _PassWord = PassWord;
                _Ensource = eNSource;
                AndroidIme = androidIme;
                _Category = Category;
                _Link = new WebHyperLink();
                this.depId = depId;
                NumOrderID.Value = OrderID;
                TxtTitle.Focus();
                foreach (string a in _Category)
                {
                    CmbCate.Items.Add(a);
                }
                // With an empty category list no item is selected and the category text starts
                // blank.
                if (_Category.Count != 0) CmbCate.SelectedIndex = 0; ;
                // Index 0 of each list is the default for a new link: the first target and the
                // enabled state.
                CmbTarget.SelectedIndex = 0;
                CmbEnable.SelectedIndex = 0;
                this.Text = " افزودن پیوند جدید";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Constructor for editing. FillForm sets the fields from the given link, and saving writes
        /// the edited values back into that same instance.
        /// </summary>
        public FRMHyperlink(string contextGuid, WebHyperLink Link, List<string> Category, string UserName, string PassWord, ENSource eNSource, long androidIme)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _UserName = UserName;
                _PassWord = PassWord;
                _Ensource = eNSource;
                AndroidIme = androidIme;
                _Category = Category;
                TxtTitle.Focus();
                // This must be assigned before FillForm runs, because FillForm reads every field
                // from it.
                _Link = Link;
                foreach (string a in _Category)
                {
                    CmbCate.Items.Add(a);
                }
                FillForm();
                this.Text = "ویرایش پیوند";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
             }
        }
        #endregion
        #region SendKey
        /// <summary>
        /// Copies the link into the controls in a fixed order. The title, style and address come
        /// first, so they still show if a later step throws.
        /// </summary>
        private void FillForm()
        {
            try
            {
                TxtTitle.Text = _Link.Title;
                TxtStyle.Text = _Link.Style;
                TxtURL.Text = _Link.Url;
                // Setting Text on a DropDownList only selects an item whose display text matches.
                // Otherwise the stored target may not show as selected.
                CmbTarget.Text = _Link.Target;
                // Throws if the stored order is outside 0 to 10000. The catch then skips the
                // remaining fields, including the enabled state and the icon.
                NumOrderID.Value = _Link.Order;
                // CmbCate accepts free text, so a stored category that is not in the list still
                // shows as typed.
                CmbCate.Text = _Link.Category;
                // Index 0 is the enabled item and index 1 the disabled one, matching the order of
                // CmbEnable.Items.
                if (_Link.Enable)
                {
                    CmbEnable.SelectedIndex = 0;
                }
                else
                {
                    CmbEnable.SelectedIndex = 1;
                }
                // show image
                _ImagePath = _Link.Icon;
                // An empty icon means no image is set. A non-empty value is loaded as a path or
                // address, and the picture loads in the background.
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
        #endregion

        #region Focus KeyPress
        /// <summary>
        /// Shared Enter handler for the title, address and style boxes. It highlights the field
        /// with focus, and the matching Leave handler resets the color to white.
        /// </summary>
        private void TxtTitle_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).SelectAll();
                ((TextBox)sender).BackColor = Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TxtTitle_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = Color.White;
        }

        /// <summary>
        /// Shared Enter handler for CmbTarget and CmbCate. It selects the text and highlights the
        /// box, and CmbTarget_Leave resets the color to white.
        /// </summary>
        private void CmbTarget_Enter(object sender, EventArgs e)
        {
            ((ComboBox)sender).SelectAll();
            ((ComboBox)sender).BackColor = Color.Yellow;
        }

        private void CmbTarget_Leave(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = Color.White;
        }
        #endregion
        #region BackOfice
        /// <summary>
        /// Runs for the button and for F5, which calls PerformClick. The guard keeps F5 from saving
        /// while the button is hidden or disabled.
        /// </summary>
        private async void BtnACC_Click(object sender, EventArgs e)
        {
            if (BtnACC.Visible == false || BtnACC.Enabled == false)
            {
                return;
            }

            // Collects the errors from a failed save or an exception, so that the finally block
            // can show them once.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // FixString is applied to the title, address and style before they are stored,
                // while the target and category are stored as shown.
                _Link.Title = PacketParser.Text.FixString(TxtTitle.Text);
                // CmbTarget is a DropDownList. An edited link whose stored target matches no item
                // leaves SelectedItem null, and then keeps its stored target.
                _Link.Target = CmbTarget.SelectedItem?.ToString() ?? _Link.Target;
                _Link.Url = PacketParser.Text.FixString(TxtURL.Text);
                _Link.Style = PacketParser.Text.FixString(TxtStyle.Text);
                // CmbCate accepts free text, so a category that is not in the supplied list is
                // sent exactly as typed.
                _Link.Category = CmbCate.Text;
                // NumOrderID allows 0 to 10000, so the value always fits in a short. Its decimal
                // string has no fraction part, for example "25", which short.Parse accepts.
                _Link.Order = short.Parse(NumOrderID.Value.ToString());
                _Link.Icon = _ImagePath;

                // Same index rule as FillForm: 0 is enabled, anything else is disabled.
                if (CmbEnable.SelectedIndex == 0)
                {
                    _Link.Enable = true;
                }
                else
                {
                    _Link.Enable = false;
                }


                // The fields are copied into the same _Link instance that the edit constructor
                // received, so the caller's object holds the typed values even when the save
                // fails.
                WebResponse<bool> response = await HyperLinkApiConsumer.SaveAsync(new WebApiBaseEventArgs<WebHyperLink>(_Link, _UserName, _PassWord, _Ensource, AndroidIme));
                
                // Any status other than OK counts as failure. The dialog result becomes Cancel and
                // the finally block shows the returned description before closing.
                if (response.HttpClietnStatusCode != HttpStatusCode.OK)
                {
                    ret.AddError(EnSystem.BackEnd, response.Description);
                    DialogResult = DialogResult.Cancel;

                    return;
                }

                // This message appears only on success. The form then closes in the finally block
                // with OK.
                MessageBox.Show(" پیوند با موفقیت ثبت شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);


                DialogResult = DialogResult.OK;

            }
            catch (Exception ex)
            {
                // An exception anywhere in the save is passed to WebErrorLog and added to ret, so
                // that finally shows it. DialogResult is not set here, so the dialog ends without
                // OK.
                WebErrorLog.Instance.StartLog(ex, "");
                ret.AddReturnedValue(ex);
            } finally
            {
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                }

                // The form closes after every save attempt, whether it succeeds, fails or throws,
                // so it never stays open for a retry.
                Close();
            }
        }
        #endregion
        #region Key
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

        private void FRMHyperlink_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Each key handled here is marked Handled, so the focused control does not also
                // act on it.
                switch (e.KeyCode)
                {
                    // With KeyPreview on, Enter moves focus to the next control instead of
                    // submitting.
                    case Keys.Enter: e.Handled = true; SendKeys.Send("{Tab}"); break;
                    case Keys.F5: e.Handled = true; BtnACC.PerformClick(); break;
                    // Escape closes with Cancel, in the same way as the cancel button.
                    case Keys.Escape: e.Handled = true; DialogResult = DialogResult.Cancel; Close(); break;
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
        /// NumericUpDown is not a TextBox, so it has its own highlight handlers instead of the
        /// shared ones.
        /// </summary>
        private void NumOrderID_Enter(object sender, EventArgs e)
        {
            try
            {
                NumOrderID.BackColor = Color.Yellow;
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
                NumOrderID.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Image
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
        /// Uploads the chosen file at once, before any save. Only the server-returned address is
        /// kept in _ImagePath, and it goes out with the link on the next save.
        /// </summary>
        private async void LoadFromFilePic()
        {
            try
            {
                FDFace.Multiselect = false;
                // The text before the bar is the label shown in the dialog, and the part after it
                // is the actual pattern list.
                FDFace.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
                if (FDFace.ShowDialog() == DialogResult.OK)
                {
                    FileInfo fi = new FileInfo(FDFace.FileName);

                    // The request model carries the HyperLinkImage kind plus the same user name,
                    // password, source and AndroidIme that are used for saving.
                    WebApiBaseEventArgs<FileManagement_Parts> e = new WebApiBaseEventArgs<FileManagement_Parts>(FileManagement_Parts.HyperLinkImage, _UserName, _PassWord, _Ensource, AndroidIme);
                    // The whole file is read into memory and sent with depId. In the edit
                    // constructor depId is never set, so there it stays 0.
                    var info = await FileCLient.CreateAsync(depId, e, fi.Name, File.ReadAllBytes(fi.FullName), FDFace.FileName, true);

                    // The HTTP response's value holds the status and, on success, the stored
                    // address in Data.
                    WebResponse<string> retVal = info.value;
                    // On failure, both the picture and _ImagePath keep their previous values, and
                    // the error is shown.
                    if (retVal.HttpClietnStatusCode != HttpStatusCode.OK)
                    {
                        ReturnedSaveFuncInfo retInfo = new ReturnedSaveFuncInfo();
                        retInfo.AddError(EnSystem.BackEnd, retVal.Description);
                        await this.ShowReturnedSavedFuncInfoAsync(retInfo, "");

                    } else
                    {
                        // Both the preview and _Link.Icon use the server-returned address, not the
                        // local file path.
                        Pic.LoadAsync(retVal.Data);
                        // The path is set right after the preview load starts. A save made before
                        // the picture finishes loading therefore still sends the new address.
                        _ImagePath = retVal.Data;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Clears the icon only in this form: the placeholder image is shown and an empty path goes
        /// out on the next save. The uploaded file is not deleted here.
        /// </summary>
        private void BtnDel_Click(object sender, EventArgs e)
        {
            Pic.Image = Resources.no_camera_sign;
            _ImagePath = "";
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code. The target and enabled lists get fixed items whose order the
        /// index checks rely on. NumOrderID gets a maximum of 10000 and the default minimum of 0.
        /// KeyPreview lets the form see Enter, F5 and Escape before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            panelEx1 = new PanelEx();
            groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            labelX5 = new Label();
            CmbEnable = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            CMBEn = new DevComponents.Editors.ComboItem();
            CMBUnEn = new DevComponents.Editors.ComboItem();
            NumOrderID = new NumericUpDown();
            CmbCate = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            labelX4 = new Label();
            CmbTarget = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            CMBBlanck = new DevComponents.Editors.ComboItem();
            CmbParent = new DevComponents.Editors.ComboItem();
            CmbSearch = new DevComponents.Editors.ComboItem();
            CmbSelf = new DevComponents.Editors.ComboItem();
            CmbType = new DevComponents.Editors.ComboItem();
            TxtStyle = new DevComponents.DotNetBar.Controls.TextBoxX();
            TxtURL = new DevComponents.DotNetBar.Controls.TextBoxX();
            TxtTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
            labelX7 = new Label();
            labelX6 = new Label();
            labelX3 = new Label();
            labelX2 = new Label();
            labelX1 = new Label();
            BtnACC = new ButtonX();
            BTNCan = new ButtonX();
            BtnAdd = new Button();
            BtnDel = new Button();
            Pic = new PictureBox();
            FDFace = new OpenFileDialog();
            panelEx1.SuspendLayout();
            groupPanel1.SuspendLayout();
            ((ISupportInitialize)NumOrderID).BeginInit();
            ((ISupportInitialize)Pic).BeginInit();
            SuspendLayout();
            // panelEx1
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(groupPanel1);
            panelEx1.Controls.Add(BtnACC);
            panelEx1.Controls.Add(BTNCan);
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(519, 396);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.Color = Color.RoyalBlue;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // groupPanel1
            groupPanel1.CanvasColor = SystemColors.Control;
            groupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            groupPanel1.Controls.Add(BtnAdd);
            groupPanel1.Controls.Add(BtnDel);
            groupPanel1.Controls.Add(Pic);
            groupPanel1.Controls.Add(labelX5);
            groupPanel1.Controls.Add(CmbEnable);
            groupPanel1.Controls.Add(NumOrderID);
            groupPanel1.Controls.Add(CmbCate);
            groupPanel1.Controls.Add(labelX4);
            groupPanel1.Controls.Add(CmbTarget);
            groupPanel1.Controls.Add(TxtStyle);
            groupPanel1.Controls.Add(TxtURL);
            groupPanel1.Controls.Add(TxtTitle);
            groupPanel1.Controls.Add(labelX7);
            groupPanel1.Controls.Add(labelX6);
            groupPanel1.Controls.Add(labelX3);
            groupPanel1.Controls.Add(labelX2);
            groupPanel1.Controls.Add(labelX1);
            groupPanel1.Location = new Point(12, 12);
            groupPanel1.Name = "groupPanel1";
            groupPanel1.Size = new Size(495, 331);
            groupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            groupPanel1.Style.BackColorGradientAngle = 90;
            groupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            groupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            groupPanel1.Style.BorderBottomWidth = 1;
            groupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            groupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            groupPanel1.Style.BorderLeftWidth = 1;
            groupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            groupPanel1.Style.BorderRightWidth = 1;
            groupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            groupPanel1.Style.BorderTopWidth = 1;
            groupPanel1.Style.Class = "";
            groupPanel1.Style.CornerDiameter = 4;
            groupPanel1.Style.CornerType = eCornerType.Rounded;
            groupPanel1.Style.TextAlignment = eStyleTextAlignment.Far;
            groupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            groupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            groupPanel1.StyleMouseDown.Class = "";
            groupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            groupPanel1.StyleMouseOver.Class = "";
            groupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            groupPanel1.TabIndex = 0;
            groupPanel1.Text = "هایپرلینک";
            groupPanel1.TitleImage = Resources.HyperLink;
            // labelX5
            labelX5.Location = new Point(403, 145);
            labelX5.Name = "labelX5";
            labelX5.Size = new Size(75, 21);
            labelX5.TabIndex = 6;
            labelX5.Text = "وضعیت لینک :";
            labelX5.TextAlign = ContentAlignment.MiddleLeft;
            // CmbEnable
            CmbEnable.DisplayMember = "Text";
            CmbEnable.DrawMode = DrawMode.OwnerDrawFixed;
            CmbEnable.FormattingEnabled = true;
            CmbEnable.ItemHeight = 15;
            CmbEnable.Items.AddRange(new object[] { CMBEn, CMBUnEn });
            CmbEnable.Location = new Point(144, 145);
            CmbEnable.Name = "CmbEnable";
            CmbEnable.Size = new Size(248, 21);
            CmbEnable.Style = eDotNetBarStyle.StyleManagerControlled;
            CmbEnable.TabIndex = 7;
            // CMBEn
            CMBEn.FontSize = 12F;
            CMBEn.FontStyle = FontStyle.Bold;
            CMBEn.Text = "فعال";
            // CMBUnEn
            CMBUnEn.FontSize = 12F;
            CMBUnEn.FontStyle = FontStyle.Bold;
            CMBUnEn.Text = "غیر فعال";
            // NumOrderID
            NumOrderID.Location = new Point(292, 54);
            NumOrderID.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            NumOrderID.Name = "NumOrderID";
            NumOrderID.Size = new Size(100, 21);
            NumOrderID.TabIndex = 13;
            NumOrderID.TextAlign = HorizontalAlignment.Center;
            NumOrderID.Leave += new EventHandler(NumOrderID_Leave);
            NumOrderID.Enter += new EventHandler(NumOrderID_Enter);
            // CmbCate
            CmbCate.DisplayMember = "Text";
            CmbCate.DrawMode = DrawMode.OwnerDrawFixed;
            CmbCate.FormattingEnabled = true;
            CmbCate.ItemHeight = 15;
            CmbCate.Location = new Point(144, 173);
            CmbCate.Name = "CmbCate";
            CmbCate.Size = new Size(248, 21);
            CmbCate.Style = eDotNetBarStyle.StyleManagerControlled;
            CmbCate.TabIndex = 9;
            CmbCate.Leave += new EventHandler(CmbTarget_Leave);
            CmbCate.Enter += new EventHandler(CmbTarget_Enter);
            // labelX4
            labelX4.Location = new Point(402, 52);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(75, 21);
            labelX4.TabIndex = 12;
            labelX4.Text = "ترتیب نمایش :";
            labelX4.TextAlign = ContentAlignment.MiddleLeft;
            // CmbTarget
            CmbTarget.DisplayMember = "Text";
            CmbTarget.DrawMode = DrawMode.OwnerDrawFixed;
            CmbTarget.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbTarget.FormattingEnabled = true;
            CmbTarget.ItemHeight = 15;
            CmbTarget.Items.AddRange(new object[] { CMBBlanck, CmbParent, CmbSearch, CmbSelf, CmbType });
            CmbTarget.Location = new Point(144, 115);
            CmbTarget.Name = "CmbTarget";
            CmbTarget.Size = new Size(248, 21);
            CmbTarget.Style = eDotNetBarStyle.StyleManagerControlled;
            CmbTarget.TabIndex = 5;
            CmbTarget.Leave += new EventHandler(CmbTarget_Leave);
            CmbTarget.Enter += new EventHandler(CmbTarget_Enter);
            // CMBBlanck
            CMBBlanck.FontSize = 12F;
            CMBBlanck.FontStyle = FontStyle.Bold;
            CMBBlanck.Text = "نمایش محتوا در یک پنجره جدید بدون قاب";
            // CmbParent
            CmbParent.FontSize = 12F;
            CmbParent.FontStyle = FontStyle.Bold;
            CmbParent.Text = "نمایش محتوا در پنجره فوری والد";
            // CmbSearch
            CmbSearch.FontSize = 12F;
            CmbSearch.FontStyle = FontStyle.Bold;
            CmbSearch.Text = "نمایش محتوا در پنجره جستجو";
            // CmbSelf
            CmbSelf.FontSize = 12F;
            CmbSelf.FontStyle = FontStyle.Bold;
            CmbSelf.Text = "نمایش محتوا در همان پنجره با فوکوس روی ان";
            // CmbType
            CmbType.FontSize = 12F;
            CmbType.FontStyle = FontStyle.Bold;
            CmbType.Text = "نمایش محتوا در پنجره کامل بدون قاب";
            // TxtStyle
            TxtStyle.Border.Class = "TextBoxBorder";
            TxtStyle.Border.CornerType = eCornerType.Square;
            TxtStyle.Location = new Point(16, 199);
            TxtStyle.Multiline = true;
            TxtStyle.Name = "TxtStyle";
            TxtStyle.Size = new Size(376, 68);
            TxtStyle.TabIndex = 11;
            TxtStyle.Leave += new EventHandler(TxtTitle_Leave);
            TxtStyle.Enter += new EventHandler(TxtTitle_Enter);
            // TxtURL
            TxtURL.Border.Class = "TextBoxBorder";
            TxtURL.Border.CornerType = eCornerType.Square;
            TxtURL.Location = new Point(16, 86);
            TxtURL.Name = "TxtURL";
            TxtURL.Size = new Size(376, 21);
            TxtURL.TabIndex = 3;
            TxtURL.Leave += new EventHandler(TxtTitle_Leave);
            TxtURL.Enter += new EventHandler(TxtTitle_Enter);
            // TxtTitle
            TxtTitle.Border.Class = "TextBoxBorder";
            TxtTitle.Border.CornerType = eCornerType.Square;
            TxtTitle.Location = new Point(144, 23);
            TxtTitle.Name = "TxtTitle";
            TxtTitle.Size = new Size(248, 21);
            TxtTitle.TabIndex = 1;
            TxtTitle.Leave += new EventHandler(TxtTitle_Leave);
            TxtTitle.Enter += new EventHandler(TxtTitle_Enter);
            // labelX7
            labelX7.Location = new Point(403, 115);
            labelX7.Name = "labelX7";
            labelX7.Size = new Size(75, 21);
            labelX7.TabIndex = 4;
            labelX7.Text = "نوع نمایش :";
            labelX7.TextAlign = ContentAlignment.MiddleLeft;
            // labelX6
            labelX6.Location = new Point(403, 86);
            labelX6.Name = "labelX6";
            labelX6.Size = new Size(75, 21);
            labelX6.TabIndex = 2;
            labelX6.Text = "آدرس لینک :";
            labelX6.TextAlign = ContentAlignment.MiddleLeft;
            // labelX3
            labelX3.Location = new Point(403, 199);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(75, 68);
            labelX3.TabIndex = 10;
            labelX3.Text = "سبک :";
            labelX3.TextAlign = ContentAlignment.MiddleLeft;
            // labelX2
            labelX2.Location = new Point(403, 173);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(75, 21);
            labelX2.TabIndex = 8;
            labelX2.Text = "دسته بندی :";
            labelX2.TextAlign = ContentAlignment.MiddleLeft;
            // labelX1
            labelX1.Location = new Point(403, 21);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(75, 21);
            labelX1.TabIndex = 0;
            labelX1.Text = "عنوان :";
            labelX1.TextAlign = ContentAlignment.MiddleLeft;
            // BtnACC
            BtnACC.AccessibleRole = AccessibleRole.PushButton;
            BtnACC.ColorTable = eButtonColor.Office2007WithBackground;
            BtnACC.Image = Resources.accept;
            BtnACC.Location = new Point(120, 349);
            BtnACC.Name = "BtnACC";
            BtnACC.Size = new Size(105, 38);
            BtnACC.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnACC.TabIndex = 1;
            BtnACC.Text = "ثبت(F5)";
            BtnACC.Click += new EventHandler(BtnACC_Click);
            // BTNCan
            BTNCan.AccessibleRole = AccessibleRole.PushButton;
            BTNCan.ColorTable = eButtonColor.Office2007WithBackground;
            BTNCan.Image = Resources.cancel;
            BTNCan.Location = new Point(12, 349);
            BTNCan.Name = "BTNCan";
            BTNCan.Size = new Size(105, 38);
            BTNCan.Style = eDotNetBarStyle.StyleManagerControlled;
            BTNCan.TabIndex = 2;
            BTNCan.TabStop = false;
            BTNCan.Text = "لغو(Esc)";
            BTNCan.Click += new EventHandler(BTNCan_Click);
            // BtnAdd
            BtnAdd.Location = new Point(8, 3);
            BtnAdd.Name = "BtnAdd";
            BtnAdd.Size = new Size(37, 23);
            BtnAdd.TabIndex = 14;
            BtnAdd.TabStop = false;
            BtnAdd.Text = "...";
            BtnAdd.UseVisualStyleBackColor = true;
            BtnAdd.Click += new EventHandler(BtnAdd_Click);
            // BtnDel
            BtnDel.Image = Resources.Delete;
            BtnDel.Location = new Point(8, 32);
            BtnDel.Name = "BtnDel";
            BtnDel.Size = new Size(37, 23);
            BtnDel.TabIndex = 15;
            BtnDel.TabStop = false;
            BtnDel.UseVisualStyleBackColor = true;
            BtnDel.Click += new EventHandler(BtnDel_Click);
            // Pic
            Pic.BorderStyle = BorderStyle.FixedSingle;
            Pic.Location = new Point(51, 3);
            Pic.Name = "Pic";
            Pic.Size = new Size(87, 77);
            Pic.SizeMode = PictureBoxSizeMode.Zoom;
            Pic.TabIndex = 16;
            Pic.TabStop = false;
            // FDFace
            FDFace.FileName = "openFileDialog1";
            // FRMHyperlink
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(519, 396);
            Controls.Add(panelEx1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMHyperlink";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "هایپرلینک";
            Load += new EventHandler(FRMHyperlink_Load);
            KeyDown += new KeyEventHandler(FRMHyperlink_KeyDown);
            panelEx1.ResumeLayout(false);
            groupPanel1.ResumeLayout(false);
            ((ISupportInitialize)NumOrderID).EndInit();
            ((ISupportInitialize)Pic).EndInit();
            ResumeLayout(false);
        }
    }
}
