/*
 * Shows kiosk settings (theme, menu title, display flags, currency, authorization options and a
 * product group) in a Windows Forms control, and lets the user pick a different product group.
 * InitAsync looks up the group off the UI thread and waits until the parent form has a window
 * handle. It then queues the control updates onto the UI thread with BeginInvoke. A private field
 * holds the chosen group GUID and is shared by InitAsync and the group button's handler. InitAsync
 * sets ContextGuid, which both group lookups and the selection dialog use, so it should run before
 * the button is clicked.
 */
using AccountingUi.Selection.ProductGroup;
using AccountingUi.Setting.Setting.Classes;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.UserControls;

public  class UcKioskSetting : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
    private IContainer components;
    internal ComboBox cmbKiosk_Currency;
    internal Label label393;
    internal Label lblKiosk_ProductGroupName;
    internal Label label391;
    internal RadioButton rbtnKiosk_DarkTheme;
    internal Label label392;
    internal RadioButton rbtnKiosk_LightTheme;
    internal TextBox txtKiosk_MenuTitle;
    internal CheckBox chbKiosk_ShowServeType;
    internal CheckBox chbKiosk_ShowPopularProduct;
    internal Label label251;
    internal CheckBox chbKiosk_AuthorizeByCard;
    internal CheckBox chbKiosk_AuthorizeByUserName;
    internal CheckBox chbKiosk_AuthorizeByMobile;
    internal CheckBox chbKiosk_AuthorizeByCode;
    private BindingSource currencyBindingSource;
    private FormCustom.UC.UcButtons btnSelectGroup;

    /// <summary>
    /// The current product group choice, where Guid.Empty means none. The button handler writes it,
    /// and so does InitAsync when a setting is given. InitAsync reads it back when the setting is
    /// null.
    /// </summary>
    private Guid _kioskSelectedGroupGuid = Guid.Empty;
    public string ContextGuid { get; private set; }
    public async Task InitAsync(string contextGuid, KioskSettings setting, CancellationToken token = default)
    {
        try
        {

            ContextGuid = contextGuid;
            var list = new List<CurrencyForDisplay>();
            PrdGroupSelectedListBusiness grp = null;

            foreach (EnCurreny enu in Enum.GetValues(typeof(EnCurreny)))
            {
                list.Add(new CurrencyForDisplay(enu));
            }
            // With a null setting, the group chosen earlier is used, so initialising again without
            // settings keeps the last pick. An empty GUID skips the lookup and leaves the label
            // blank.
            var groupGuid = setting?.ProductGroupSelectedGuid ?? _kioskSelectedGroupGuid;
            if (groupGuid != Guid.Empty)
                 grp = await PrdGroupSelectedListBusiness.GetAsync(ContextGuid, groupGuid);

            // The control may be disposed, or the caller may cancel, while the lookup is awaited.
            if (IsDisposed || token.IsCancellationRequested)
                return;

            // BeginInvoke needs a window handle, so this polls every 100 ms until the parent
            // form's handle exists; FindForm returns null while the control is not yet on a form.
            while (this.FindForm()?.IsHandleCreated != true)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // BeginInvoke returns at once, so exceptions thrown inside this delegate never reach
            // the outer catch. The inner try logs them instead.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    // The items are bound before SelectedValue is set below, because the combo box
                    // can only select a value that matches an item's Currency member.
                    currencyBindingSource.DataSource = list.ToSortableBindingList(token);
                    if (setting == null)
                    {
                        lblKiosk_ProductGroupName.Text = grp?.Title ?? "";
                        return;
                    }
                    // Any theme other than Light checks the dark button. Both radio buttons are
                    // disabled in InitializeComponent, so only this code changes them.
                    if (setting.Theme == EnTheme.Light)
                    {
                        rbtnKiosk_LightTheme.Checked = true;
                    }
                    else
                    {
                        rbtnKiosk_DarkTheme.Checked = true;
                    }
                    txtKiosk_MenuTitle.Text = setting.MenuTitle;
                    chbKiosk_ShowPopularProduct.Checked = setting.ShowPopularProducts;
                    chbKiosk_ShowServeType.Checked = setting.ShowServeType;
                    _kioskSelectedGroupGuid = setting.ProductGroupSelectedGuid;
                    cmbKiosk_Currency.SelectedValue = setting.CurrenyType;
                    chbKiosk_AuthorizeByCard.Checked = setting.AuthorizeByCard;
                    chbKiosk_AuthorizeByCode.Checked = setting.AuthorizeByCode;
                    chbKiosk_AuthorizeByMobile.Checked = setting.AuthorizeByMobile;
                    chbKiosk_AuthorizeByUserName.Checked = setting.AuthorizeByUserName;
                    lblKiosk_ProductGroupName.Text = grp?.Title ?? "";
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }

            }));

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public UcKioskSetting()
    {
        InitializeComponent();
    }

    /// <summary>
    /// In this async void handler, the catch keeps a failed lookup from escaping to the UI thread.
    /// A cancelled dialog keeps the previous choice. An OK with an empty GUID clears the choice but
    /// leaves the old label text.
    /// </summary>
    private async void btnSelectGroup_OnClick(object sender, EventArgs e)
    {
        try
        {
            var frm = new FrmProductGroupSelectionMain(ContextGuid, true);

            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            _kioskSelectedGroupGuid = frm.SelectedGuid;

            if (_kioskSelectedGroupGuid != Guid.Empty)
            {
                var grp = await PrdGroupSelectedListBusiness.GetAsync(ContextGuid, _kioskSelectedGroupGuid);
                lblKiosk_ProductGroupName.Text = grp?.Title ?? "";
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the property assignments, which
    /// defers binding and layout work until every control is configured.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        cmbKiosk_Currency = new ComboBox();
        label393 = new Label();
        lblKiosk_ProductGroupName = new Label();
        label391 = new Label();
        rbtnKiosk_DarkTheme = new RadioButton();
        label392 = new Label();
        rbtnKiosk_LightTheme = new RadioButton();
        txtKiosk_MenuTitle = new TextBox();
        chbKiosk_ShowServeType = new CheckBox();
        chbKiosk_ShowPopularProduct = new CheckBox();
        label251 = new Label();
        chbKiosk_AuthorizeByCard = new CheckBox();
        chbKiosk_AuthorizeByUserName = new CheckBox();
        chbKiosk_AuthorizeByMobile = new CheckBox();
        chbKiosk_AuthorizeByCode = new CheckBox();
        currencyBindingSource = new BindingSource(components);
        btnSelectGroup = new FormCustom.UC.UcButtons();
        ((ISupportInitialize)currencyBindingSource).BeginInit();
        SuspendLayout();
        // 
        // cmbKiosk_Currency
        // 
        cmbKiosk_Currency.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmbKiosk_Currency.DisplayMember = "CurrencyName";
        cmbKiosk_Currency.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbKiosk_Currency.FormattingEnabled = true;
        cmbKiosk_Currency.Location = new System.Drawing.Point(2, 137);
        cmbKiosk_Currency.Margin = new Padding(4, 3, 4, 3);
        cmbKiosk_Currency.Name = "cmbKiosk_Currency";
        cmbKiosk_Currency.Size = new System.Drawing.Size(281, 28);
        cmbKiosk_Currency.TabIndex = 1069;
        cmbKiosk_Currency.ValueMember = "Currency";
        // 
        // label393
        // 
        label393.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label393.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        label393.Location = new System.Drawing.Point(275, 137);
        label393.Margin = new Padding(4, 0, 4, 0);
        label393.Name = "label393";
        label393.Size = new System.Drawing.Size(79, 23);
        label393.TabIndex = 1068;
        label393.Text = "[واحد پول:]";
        label393.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblKiosk_ProductGroupName
        // 
        lblKiosk_ProductGroupName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblKiosk_ProductGroupName.Font = new System.Drawing.Font("B Yekan", 9.75f);
        lblKiosk_ProductGroupName.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        lblKiosk_ProductGroupName.Location = new System.Drawing.Point(45, 83);
        lblKiosk_ProductGroupName.Margin = new Padding(4, 0, 4, 0);
        lblKiosk_ProductGroupName.Name = "lblKiosk_ProductGroupName";
        lblKiosk_ProductGroupName.Size = new System.Drawing.Size(174, 20);
        lblKiosk_ProductGroupName.TabIndex = 1066;
        lblKiosk_ProductGroupName.Text = "--";
        lblKiosk_ProductGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label391
        // 
        label391.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label391.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        label391.Location = new System.Drawing.Point(226, 82);
        label391.Margin = new Padding(4, 0, 4, 0);
        label391.Name = "label391";
        label391.Size = new System.Drawing.Size(128, 20);
        label391.TabIndex = 1065;
        label391.Text = "[گروه کالاهای انتخابی:]";
        label391.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // rbtnKiosk_DarkTheme
        // 
        rbtnKiosk_DarkTheme.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        rbtnKiosk_DarkTheme.AutoSize = true;
        rbtnKiosk_DarkTheme.Checked = true;
        rbtnKiosk_DarkTheme.Cursor = Cursors.Hand;
        rbtnKiosk_DarkTheme.Enabled = false;
        rbtnKiosk_DarkTheme.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        rbtnKiosk_DarkTheme.Location = new System.Drawing.Point(56, 3);
        rbtnKiosk_DarkTheme.Margin = new Padding(4, 3, 4, 3);
        rbtnKiosk_DarkTheme.Name = "rbtnKiosk_DarkTheme";
        rbtnKiosk_DarkTheme.Size = new System.Drawing.Size(57, 24);
        rbtnKiosk_DarkTheme.TabIndex = 1061;
        rbtnKiosk_DarkTheme.TabStop = true;
        rbtnKiosk_DarkTheme.Text = "[تیره]";
        rbtnKiosk_DarkTheme.UseVisualStyleBackColor = true;
        // 
        // label392
        // 
        label392.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label392.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        label392.Location = new System.Drawing.Point(190, 5);
        label392.Margin = new Padding(4, 0, 4, 0);
        label392.Name = "label392";
        label392.Size = new System.Drawing.Size(164, 21);
        label392.TabIndex = 1064;
        label392.Text = "[قالب صفحه سفارش گیری:]";
        // 
        // rbtnKiosk_LightTheme
        // 
        rbtnKiosk_LightTheme.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        rbtnKiosk_LightTheme.AutoSize = true;
        rbtnKiosk_LightTheme.Cursor = Cursors.Hand;
        rbtnKiosk_LightTheme.Enabled = false;
        rbtnKiosk_LightTheme.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        rbtnKiosk_LightTheme.Location = new System.Drawing.Point(116, 3);
        rbtnKiosk_LightTheme.Margin = new Padding(4, 3, 4, 3);
        rbtnKiosk_LightTheme.Name = "rbtnKiosk_LightTheme";
        rbtnKiosk_LightTheme.Size = new System.Drawing.Size(67, 24);
        rbtnKiosk_LightTheme.TabIndex = 1060;
        rbtnKiosk_LightTheme.Text = "[روشن]";
        rbtnKiosk_LightTheme.UseVisualStyleBackColor = true;
        // 
        // txtKiosk_MenuTitle
        // 
        txtKiosk_MenuTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtKiosk_MenuTitle.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        txtKiosk_MenuTitle.Location = new System.Drawing.Point(2, 28);
        txtKiosk_MenuTitle.Margin = new Padding(4, 3, 4, 3);
        txtKiosk_MenuTitle.Name = "txtKiosk_MenuTitle";
        txtKiosk_MenuTitle.Size = new System.Drawing.Size(281, 27);
        txtKiosk_MenuTitle.TabIndex = 1059;
        // 
        // chbKiosk_ShowServeType
        // 
        chbKiosk_ShowServeType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbKiosk_ShowServeType.AutoSize = true;
        chbKiosk_ShowServeType.Cursor = Cursors.Hand;
        chbKiosk_ShowServeType.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        chbKiosk_ShowServeType.Location = new System.Drawing.Point(59, 106);
        chbKiosk_ShowServeType.Margin = new Padding(4, 3, 4, 3);
        chbKiosk_ShowServeType.Name = "chbKiosk_ShowServeType";
        chbKiosk_ShowServeType.Size = new System.Drawing.Size(291, 24);
        chbKiosk_ShowServeType.TabIndex = 1062;
        chbKiosk_ShowServeType.Text = "[بعد از ثبت سفارش، صفحه نوع سرو نمایش داده شود]";
        chbKiosk_ShowServeType.UseVisualStyleBackColor = true;
        // 
        // chbKiosk_ShowPopularProduct
        // 
        chbKiosk_ShowPopularProduct.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbKiosk_ShowPopularProduct.AutoSize = true;
        chbKiosk_ShowPopularProduct.Cursor = Cursors.Hand;
        chbKiosk_ShowPopularProduct.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        chbKiosk_ShowPopularProduct.Location = new System.Drawing.Point(156, 58);
        chbKiosk_ShowPopularProduct.Margin = new Padding(4, 3, 4, 3);
        chbKiosk_ShowPopularProduct.Name = "chbKiosk_ShowPopularProduct";
        chbKiosk_ShowPopularProduct.Size = new System.Drawing.Size(194, 24);
        chbKiosk_ShowPopularProduct.TabIndex = 1063;
        chbKiosk_ShowPopularProduct.Text = "[کالاهای محبوب نمایش داده شوند]";
        chbKiosk_ShowPopularProduct.UseVisualStyleBackColor = true;
        // 
        // label251
        // 
        label251.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label251.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        label251.Location = new System.Drawing.Point(275, 26);
        label251.Margin = new Padding(4, 0, 4, 0);
        label251.Name = "label251";
        label251.Size = new System.Drawing.Size(79, 23);
        label251.TabIndex = 1058;
        label251.Text = "[عنوان منو:]";
        label251.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // chbKiosk_AuthorizeByCard
        // 
        chbKiosk_AuthorizeByCard.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbKiosk_AuthorizeByCard.AutoSize = true;
        chbKiosk_AuthorizeByCard.Cursor = Cursors.Hand;
        chbKiosk_AuthorizeByCard.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        chbKiosk_AuthorizeByCard.Location = new System.Drawing.Point(165, 238);
        chbKiosk_AuthorizeByCard.Margin = new Padding(4, 3, 4, 3);
        chbKiosk_AuthorizeByCard.Name = "chbKiosk_AuthorizeByCard";
        chbKiosk_AuthorizeByCard.Size = new System.Drawing.Size(185, 24);
        chbKiosk_AuthorizeByCard.TabIndex = 1070;
        chbKiosk_AuthorizeByCard.Text = "[احراز هویت با کارت فعال باشد]";
        chbKiosk_AuthorizeByCard.UseVisualStyleBackColor = true;
        // 
        // chbKiosk_AuthorizeByUserName
        // 
        chbKiosk_AuthorizeByUserName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbKiosk_AuthorizeByUserName.AutoSize = true;
        chbKiosk_AuthorizeByUserName.Cursor = Cursors.Hand;
        chbKiosk_AuthorizeByUserName.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        chbKiosk_AuthorizeByUserName.Location = new System.Drawing.Point(140, 217);
        chbKiosk_AuthorizeByUserName.Margin = new Padding(4, 3, 4, 3);
        chbKiosk_AuthorizeByUserName.Name = "chbKiosk_AuthorizeByUserName";
        chbKiosk_AuthorizeByUserName.Size = new System.Drawing.Size(210, 24);
        chbKiosk_AuthorizeByUserName.TabIndex = 1071;
        chbKiosk_AuthorizeByUserName.Text = "[احراز هویت با نام کاربری فعال باشد]";
        chbKiosk_AuthorizeByUserName.UseVisualStyleBackColor = true;
        // 
        // chbKiosk_AuthorizeByMobile
        // 
        chbKiosk_AuthorizeByMobile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbKiosk_AuthorizeByMobile.AutoSize = true;
        chbKiosk_AuthorizeByMobile.Cursor = Cursors.Hand;
        chbKiosk_AuthorizeByMobile.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        chbKiosk_AuthorizeByMobile.Location = new System.Drawing.Point(126, 196);
        chbKiosk_AuthorizeByMobile.Margin = new Padding(4, 3, 4, 3);
        chbKiosk_AuthorizeByMobile.Name = "chbKiosk_AuthorizeByMobile";
        chbKiosk_AuthorizeByMobile.Size = new System.Drawing.Size(224, 24);
        chbKiosk_AuthorizeByMobile.TabIndex = 1072;
        chbKiosk_AuthorizeByMobile.Text = "[احراز هویت با شماره موبایل فعال باشد]";
        chbKiosk_AuthorizeByMobile.UseVisualStyleBackColor = true;
        // 
        // chbKiosk_AuthorizeByCode
        // 
        chbKiosk_AuthorizeByCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbKiosk_AuthorizeByCode.AutoSize = true;
        chbKiosk_AuthorizeByCode.Cursor = Cursors.Hand;
        chbKiosk_AuthorizeByCode.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        chbKiosk_AuthorizeByCode.Location = new System.Drawing.Point(136, 174);
        chbKiosk_AuthorizeByCode.Margin = new Padding(4, 3, 4, 3);
        chbKiosk_AuthorizeByCode.Name = "chbKiosk_AuthorizeByCode";
        chbKiosk_AuthorizeByCode.Size = new System.Drawing.Size(214, 24);
        chbKiosk_AuthorizeByCode.TabIndex = 1073;
        chbKiosk_AuthorizeByCode.Text = "[احراز هویت با کد اشتراک فعال باشد]";
        chbKiosk_AuthorizeByCode.UseVisualStyleBackColor = true;
        // 
        // currencyBindingSource
        // 
        currencyBindingSource.DataSource = typeof(CurrencyForDisplay);
        // 
        // btnSelectGroup
        // 
        btnSelectGroup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectGroup.BackColor = System.Drawing.Color.Transparent;
        btnSelectGroup.CornerType = FormCustom.UC.EnButtonCornerType.Round;
        btnSelectGroup.Cursor = Cursors.Hand;
        btnSelectGroup.DisplayText = "...";
        btnSelectGroup.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btnSelectGroup.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        btnSelectGroup.IsShowMoreDetails = true;
        btnSelectGroup.Location = new System.Drawing.Point(3, 78);
        btnSelectGroup.Margin = new Padding(4, 5, 4, 5);
        btnSelectGroup.Name = "btnSelectGroup";
        btnSelectGroup.RightToLeft = RightToLeft.Yes;
        btnSelectGroup.Size = new System.Drawing.Size(35, 23);
        btnSelectGroup.TabIndex = 1074;
        btnSelectGroup.TitleFont = new System.Drawing.Font("B Yekan", 9.75f);
        btnSelectGroup.Type = FormCustom.UC.EnButtonType.Normal;
        btnSelectGroup.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btnSelectGroup_OnClick);
        // 
        // UcKioskSetting
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = System.Drawing.Color.Transparent;
        Controls.Add(btnSelectGroup);
        Controls.Add(chbKiosk_AuthorizeByCard);
        Controls.Add(chbKiosk_AuthorizeByUserName);
        Controls.Add(chbKiosk_AuthorizeByMobile);
        Controls.Add(chbKiosk_AuthorizeByCode);
        Controls.Add(cmbKiosk_Currency);
        Controls.Add(label393);
        Controls.Add(lblKiosk_ProductGroupName);
        Controls.Add(label391);
        Controls.Add(rbtnKiosk_DarkTheme);
        Controls.Add(label392);
        Controls.Add(rbtnKiosk_LightTheme);
        Controls.Add(txtKiosk_MenuTitle);
        Controls.Add(chbKiosk_ShowServeType);
        Controls.Add(chbKiosk_ShowPopularProduct);
        Controls.Add(label251);
        Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        Margin = new Padding(4, 5, 4, 5);
        Name = "UcKioskSetting";
        RightToLeft = RightToLeft.Yes;
        Size = new System.Drawing.Size(364, 272);
        ((ISupportInitialize)currencyBindingSource).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
