using System.Drawing;
using System.Windows.Forms;
using FormCustom.UC;
using AccountingUi.Report.UC.NewUserControls;

namespace AccountingUi.Setting.Setting.Forms
{
    // The layout of the customers settings page (no designer piece is in the tree): one row a setting, top to bottom.
    partial class frm18_CustomersSetting
    {
        private FlowLayoutPanel _rows;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CustomerBindingSource = new BindingSource(this.components);
            this.fPanelContent = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            _rows = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Location = new Point(0, 0) };
            this.fPanelContent.Controls.Add(_rows);

            this.DGCustomerMotafareghe = new DataGridView { AutoGenerateColumns = false, AllowUserToAddRows = false, ReadOnly = true, Size = new Size(520, 150), DataSource = this.CustomerBindingSource };
            this.dgGuid = new DataGridViewTextBoxColumn { DataPropertyName = "Guid", Visible = false };
            this.codeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Code", HeaderText = "کد" };
            this.FullName = new DataGridViewTextBoxColumn { DataPropertyName = "FullName", HeaderText = "نام", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
            this.DGCustomerMotafareghe.Columns.AddRange(new DataGridViewColumn[] { this.dgGuid, this.codeDataGridViewTextBoxColumn, this.FullName });
            this.picAdd = new PictureBox { Size = new Size(24, 24), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            this.picDelete = new PictureBox { Size = new Size(24, 24), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            this.picAdd.Click += new System.EventHandler(this.picAdd_Click);
            this.picDelete.Click += new System.EventHandler(this.picDelete_Click);
            Row("مشتریان متفرقه (افزودن، حذف)", this.DGCustomerMotafareghe, this.picAdd, this.picDelete);

            this.chbCustomersFullScreen = Check("نمایش تمام صفحه لیست مشتریان");
            this.chbCustomersFullScreen.OnCheckedChanged += new System.EventHandler(this.chbCustomersFullScreen_OnCheckedChanged);
            this.txtCustomersMainWidth = Number();
            this.txtCustomersMainHeight = Number();
            this.pnlCustomersFullScreen = new FlowLayoutPanel { AutoSize = true };
            this.pnlCustomersFullScreen.Controls.AddRange(new Control[] { this.Label79 = Caption("عرض"), this.txtCustomersMainWidth, this.Label80 = Caption("ارتفاع"), this.txtCustomersMainHeight });
            Row(null, this.chbCustomersFullScreen, this.pnlCustomersFullScreen);

            Row("جستجوی مشتری بر اساس",
                this.chbSearchByName = Check("نام"), this.chbSearchByFamily = Check("نام خانوادگی"), this.chbSearchByCode = Check("کد"),
                this.chbSearchByTelMob = Check("تلفن و همراه"), this.chbSearchByAdd1 = Check("آدرس 1"), this.chbSearchByAdd2 = Check("آدرس 2"),
                this.chbSearchByDesc = Check("توضیحات"), this.chbSearchByZip = Check("کد پستی"));
            Row("کد مشتری جدید",
                this.chbSuggestGapCode = new RadioButton { Text = "پر کردن کدهای خالی", AutoSize = true },
                this.chbSuggestMaxCode = new RadioButton { Text = "بزرگترین عدد بعدی", AutoSize = true },
                this.chbNextCode = Check("پیشنهاد کد بعدی"));
            Row(null, this.chbCustomerSuggestFamilyWhenNotFound = Check("پیشنهاد نام خانوادگی وقتی نام یافت نشد"),
                this.chbCustomerTax = Check("مالیات مشتری"), this.chbShowPic = Check("نمایش تصویر"));
            Row(null, this.label22 = Caption("عنوان پیش فرض"), this.ucDefTitle = new UcEntitySelect { Width = 200 },
                this.label23 = Caption("گروه پیش فرض"), this.ucDefGroup = new UcEntitySelect { Width = 200 });

            Row("عنوان فیلدها و نمایش در جدول",
                this.txtT1 = TextField(), this.chbT1 = Check(""), this.txtT2 = TextField(), this.chbT2 = Check(""), this.txtT3 = TextField(), this.chbT3 = Check(""));
            Row(null, this.txtT4 = TextField(), this.chbT4 = Check(""), this.txtT5 = TextField(), this.chbT5 = Check(""), this.txtT6 = TextField(), this.chbT6 = Check(""));
            Row(null, this.txtT7 = TextField(), this.chbT7 = Check(""), this.txtT8 = TextField(), this.chbT8 = Check(""), this.txtT9 = TextField(), this.chbT9 = Check(""));
            Row("عنوان شماره های ارتباطی",
                this.txtErtebatiT1 = TextField(), this.txtErtebatiT2 = TextField(), this.txtErtebatiT3 = TextField(), this.txtErtebatiT4 = TextField(), this.txtErtebatiT5 = TextField());
            Row(null, this.txtErtebatiT6 = TextField(), this.txtErtebatiT7 = TextField(), this.txtErtebatiT8 = TextField(), this.txtErtebatiT9 = TextField(), this.txtErtebatiT10 = TextField());

            Row("ثبت مشتری بدون");
            Rule("شماره", this.rbtnCustomer_WithoutNumber_Error = new RadioButton(), this.rbtnCustomer_WithoutNumber_Warning = new RadioButton(), this.rbtnCustomer_WithoutNumber_None = new RadioButton());
            Rule("نام", this.rbtnCustomer_WithoutName_Error = new RadioButton(), this.rbtnCustomer_WithoutName_Warning = new RadioButton(), this.rbtnCustomer_WithoutName_None = new RadioButton());
            Rule("آدرس", this.rbtnCustomer_WithoutAddress_Error = new RadioButton(), this.rbtnCustomer_WithoutAddress_Warning = new RadioButton(), this.rbtnCustomer_WithoutAddress_None = new RadioButton());
            Rule("نحوه آشنایی", this.rbtnCustomer_WithoutMethodOfIntroduction_Error = new RadioButton(), this.rbtnCustomer_WithoutMethodOfIntroduction_Warning = new RadioButton(), this.rbtnCustomer_WithoutMethodOfIntroduction_None = new RadioButton());
            Rule("ایمیل", this.rbtnCustomer_WithoutEmail_Error = new RadioButton(), this.rbtnCustomer_WithoutEmail_Warning = new RadioButton(), this.rbtnCustomer_WithoutEmail_None = new RadioButton());
            Rule("نام کاربری", this.rbtnCustomer_WithoutUserName_Error = new RadioButton(), this.rbtnCustomer_WithoutUserName_Warning = new RadioButton(), this.rbtnCustomer_WithoutUserName_None = new RadioButton());
            Rule("منطقه", this.rbtnCustomer_WithoutState_Error = new RadioButton(), this.rbtnCustomer_WithoutState_Warning = new RadioButton(), this.rbtnCustomer_WithoutState_None = new RadioButton());
            Rule("کد ملی", this.rbtnCustomer_WithoutNatCode_Error = new RadioButton(), this.rbtnCustomer_WithoutNatCode_Warning = new RadioButton(), this.rbtnCustomer_WithoutNatCode_None = new RadioButton());
            Rule("کد پستی", this.rbtnCustomer_WithoutZip_Error = new RadioButton(), this.rbtnCustomer_WithoutZip_Warning = new RadioButton(), this.rbtnCustomer_WithoutZip_None = new RadioButton());

            this.Controls.Add(this.fPanelContent);
            this.ClientSize = new Size(760, 600);
            this.RightToLeft = RightToLeft.Yes;
            this.Text = "تنظیمات مشتریان";
            this.FormClosed += new FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
        }

        private void Row(string title, params Control[] controls)
        {
            if (title != null)
                _rows.Controls.Add(new Label { Text = title, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.AddRange(controls);
            _rows.Controls.Add(row);
        }

        /// <summary>One item a person may be saved without: refuse (خطا), warn (هشدار) or let pass (هیچ); one button of three is checked.</summary>
        private void Rule(string item, RadioButton error, RadioButton warning, RadioButton none)
        {
            error.Text = "خطا";
            warning.Text = "هشدار";
            none.Text = "هیچ";
            var group = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            foreach (var button in new[] { error, warning, none })
            {
                button.AutoSize = true;
                group.Controls.Add(button);
            }
            Row(null, new Label { Text = item, Width = 100 }, group);
        }

        private static UcCheckBox Check(string title) => new UcCheckBox { Title = title, Width = title.Length == 0 ? 30 : 60 + 7 * title.Length };

        private static Label Caption(string text) => new Label { Text = text, AutoSize = true };

        private TextBox TextField()
        {
            var box = new TextBox { Width = 120 };
            box.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            box.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            return box;
        }

        private NumericUpDown Number()
        {
            var box = new NumericUpDown { Maximum = 5000, Width = 80 };
            box.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            box.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            return box;
        }
    }
}
