/*
 * Collects the filter for a trial-balance report and opens the report form with it. The user picks
 * a date range, Kol, Moein and Tafsil code ranges, a column count and a balance level. The level's
 * radio buttons set TarazType and switch the lower-level code pickers on or off. Load runs that
 * handler once so TarazType matches the radio button checked at start. The report button packs all
 * choices into a TarazHesabFilter and shows FRMTarazeHesab; closing the form routes into the
 * guarded Dispose.
 */
using AccountingUi.Report.UC;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Report.TarazeHesab
{
    [DesignerGenerated()]
    public class FRMFilterTarazeHesab : CacheBaseForm
    {
        private bool _isDisposed = false;
        /// <summary>
        /// The date and code pickers exist only after InitializeComponent, so the context guid is
        /// passed to them afterwards. If anything here throws, it is logged and the form may be
        /// left partly initialised.
        /// </summary>
        public FRMFilterTarazeHesab(string contextGuid, AccountingDal.Access.Interfaces.IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = _menu;
                UcDate1.ContextGuid = contextGuid;
                ucKol1.ContextGuid = contextGuid;
                ucMoein1.ContextGuid = contextGuid;
                ucTafsil1.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Maps the column radio buttons to 2, 3, 4, 6 or 8. The getter returns 8 when none of the
        /// first four is checked. The setter sends any unlisted value to the 8-column button, so
        /// setting 5 makes the getter return 8.
        /// </summary>
        public short SotonCount
        {
            get
            {
                if (RB2Col.Checked)
                    return 2;
                if (RB3Col.Checked)
                    return 3;
                if (RB4Col.Checked)
                    return 4;
                if (RB6Col.Checked)
                    return 6;
                return 8;
            }
            set
            {
                switch (value)
                {
                    case 2:
                        {
                            RB2Col.Checked = true;
                            break;
                        }
                    case 3:
                        {
                            RB3Col.Checked = true;
                            break;
                        }
                    case 4:
                        {
                            RB4Col.Checked = true;
                            break;
                        }
                    case 6:
                        {
                            RB6Col.Checked = true;
                            break;
                        }
                    default:
                        {
                            RB8Col.Checked = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// نوع تراز : جزئیان
        /// کلی و ...
        /// </summary>
        public TarazType TarazType { get; private set; }

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }
        /// <summary>
        /// Also reports true as soon as the local flag is set by Dispose, even if the base call
        /// later threw and was logged.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        private void Redraw()
        {
            try
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The flag makes Dispose run only once. FormClosed already calls it, so any later call
        /// returns early instead of disposing components twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Being async void, any exception here, including one from the awaited ShowAsync, is
        /// caught and logged rather than escaping to the caller.
        /// </summary>
        private async void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                // اینها برای این است که همیشه ارور نگیرد که کد را چک کند
                long code1 = PacketParser.Utilities.ParseToLong(ucTafsil1.Code_1, 0);
                long code2 = PacketParser.Utilities.ParseToLong(ucTafsil1.Code_2, 0);

                // When the Tafsil search type is All, the typed range is discarded and 0..0 goes
                // to the filter.
                if ((UCTafsil.SearchType.All) == ucTafsil1.Type)
                {
                    // برای اطمینان، تفصیل عادی انتخاب شود کد تفصیل را صفر می کند
                    code1 = code2 = 0;
                }

                // The Tafsil range is parsed first and may be zeroed just above, so the filter
                // gets 0..0 when the search type is All. A code that fails to parse
                // becomes 0 instead of throwing.
                TarazHesabFilter filter = new TarazHesabFilter
                {
                    Date1 = UcDate1.Date1,
                    Date2 = UcDate1.Date2,
                    KolCode1 = (int)ucKol1.Code_1,
                    KolCode2 = (int)ucKol1.Code_2,
                    MoeinCode1 = PacketParser.Utilities.ParseToLong(ucMoein1.Code_1, 0),
                    MoeinCode2 = PacketParser.Utilities.ParseToLong(ucMoein1.Code_2, 0),
                     TafsilCode1 = code1,
                     TafsilCode2 = code2,
                    SanadNumberRefrencedId = 0,
                    SanadTypesRefrencedId = 0,
                    Type = TarazType
                };
                // The report form gets this form's context guid, the filter, the column count from
                // SotonCount and the same Access object. CheckVisibility runs on this form before
                // the report is awaited.
                FRMTarazeHesab frm = new FRMTarazeHesab(this.ContextGuid, filter, SotonCount, Access);
                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void UcDate1_Resize(object sender, EventArgs e)
        {
            Redraw();
        }
        private void UcDate1_VisibleChanged(object sender, EventArgs e)
        {
            Redraw();
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys before its child controls. Any key from F1 to
        /// F12 is passed to UcDate1.GotoMonth, and F10 is also marked handled. Escape closes the
        /// form with a Cancel result.
        /// </summary>
        private void FRMFilterTarazeHesab_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {
                    if (e.KeyCode == Keys.F10)
                        e.Handled = true;
                    // به دلیل اینکه تاریخ 30 روزه با کلید میانبر اینتر شود
                    Redraw();
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Back to filter to change
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The designer checks a level button before the handler is wired, so no event fires for
        /// it. This direct call makes TarazType and the picker states match that starting choice.
        /// </summary>
        private void FRMFilterTarazeHesab_Load(object sender, EventArgs e)
        {
            try
            {
                rbTarazType_CheckedChanged(this, new EventArgs());
                Redraw();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Both pickers are re-enabled first, then disabled by level. Kol disables Moein and
        /// Tafsil, Moein disables only Tafsil, and Tafsil keeps both. Switching buttons fires this
        /// for the unchecked and the checked one, and both calls give the same result. If no button
        /// is checked, the exception is logged and TarazType keeps its previous value with both
        /// pickers enabled.
        /// </summary>
        private void rbTarazType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ucMoein1.Enable = true;
                ucTafsil1.Enable = true;
                if (rbTarazTypeKol.Checked)
                {
                    TarazType = TarazType.TarazKol;
                    ucMoein1.Enable = false;
                    ucTafsil1.Enable = false;
                }
                else if (rbTarazTypeMoein.Checked)
                {
                    TarazType = TarazType.TarazMoein;
                    ucTafsil1.Enable = false;
                }
                else if (rbTarazTypeTafsil.Checked)
                {
                    TarazType = TarazType.TarazTafsil;
                }
                else
                    throw new InvalidOperationException("TarazType is not assigned!");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void FRMFilterTarazeHesab_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private IContainer components;
        internal RadioButton RB2Col;
        internal RadioButton RB4Col;
        internal RadioButton RB6Col;
        internal RadioButton RB8Col;
        internal GroupBox GroupBox1;
        internal UCDate UcDate1;
        internal Button BTNGozaresh;
        internal RadioButton RB3Col;
        internal RadioButton RadioButton1;
        internal RadioButton RadioButton3;
        internal RadioButton RB6;
        internal RadioButton RB3;
        /// <summary>
        /// Code-range pickers whose Code_1..Code_2 values feed the filter. Kol codes are cast to
        /// int, while Moein and Tafsil codes are parsed from text with 0 as the fallback.
        /// </summary>
        private UCKol ucKol1;
        private UCMoein ucMoein1;
        private UCTafsil ucTafsil1;
        internal GroupBox groupBox2;
        internal RadioButton rbTarazTypeTafsil;
        internal RadioButton rbTarazTypeMoein;
        internal RadioButton rbTarazTypeKol;

        /// <summary>
        /// The defaults come from here: RB8Col and rbTarazTypeMoein start checked, and the code
        /// pickers start at 0..9999999, or 0..9999999999 for Tafsil. All event handlers are wired
        /// here as well.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.RB2Col = new RadioButton();
            this.RB4Col = new RadioButton();
            this.RB6Col = new RadioButton();
            this.RB8Col = new RadioButton();
            this.GroupBox1 = new GroupBox();
            this.RB3Col = new RadioButton();
            this.BTNGozaresh = new Button();
            this.RadioButton1 = new RadioButton();
            this.RadioButton3 = new RadioButton();
            this.RB6 = new RadioButton();
            this.RB3 = new RadioButton();
            this.UcDate1 = new UCDate();
            this.ucKol1 = new UCKol();
            this.ucMoein1 = new UCMoein();
            this.ucTafsil1 = new UCTafsil();
            this.groupBox2 = new GroupBox();
            this.rbTarazTypeTafsil = new RadioButton();
            this.rbTarazTypeMoein = new RadioButton();
            this.rbTarazTypeKol = new RadioButton();
            this.GroupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // RB2Col
            // 
            this.RB2Col.BackColor = Color.Transparent;
            this.RB2Col.Location = new Point(190, 19);
            this.RB2Col.Name = "RB2Col";
            this.RB2Col.Size = new Size(103, 24);
            this.RB2Col.TabIndex = 0;
            this.RB2Col.Text = "دو ستونه";
            this.RB2Col.UseVisualStyleBackColor = false;
            // 
            // RB4Col
            // 
            this.RB4Col.BackColor = Color.Transparent;
            this.RB4Col.Location = new Point(0, 19);
            this.RB4Col.Name = "RB4Col";
            this.RB4Col.Size = new Size(103, 24);
            this.RB4Col.TabIndex = 0;
            this.RB4Col.Text = "چهار ستونه";
            this.RB4Col.UseVisualStyleBackColor = false;
            // 
            // RB6Col
            // 
            this.RB6Col.BackColor = Color.Transparent;
            this.RB6Col.Location = new Point(190, 49);
            this.RB6Col.Name = "RB6Col";
            this.RB6Col.Size = new Size(103, 24);
            this.RB6Col.TabIndex = 0;
            this.RB6Col.Text = "شش ستونه";
            this.RB6Col.UseVisualStyleBackColor = false;
            // 
            // RB8Col
            // 
            this.RB8Col.BackColor = Color.Transparent;
            this.RB8Col.Checked = true;
            this.RB8Col.Location = new Point(95, 49);
            this.RB8Col.Name = "RB8Col";
            this.RB8Col.Size = new Size(103, 24);
            this.RB8Col.TabIndex = 0;
            this.RB8Col.TabStop = true;
            this.RB8Col.Text = "هشت ستونه";
            this.RB8Col.UseVisualStyleBackColor = false;
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.RB8Col);
            this.GroupBox1.Controls.Add(this.RB6Col);
            this.GroupBox1.Controls.Add(this.RB4Col);
            this.GroupBox1.Controls.Add(this.RB3Col);
            this.GroupBox1.Controls.Add(this.RB2Col);
            this.GroupBox1.Location = new Point(532, 12);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new Size(302, 80);
            this.GroupBox1.TabIndex = 1;
            this.GroupBox1.TabStop = false;
            // 
            // RB3Col
            // 
            this.RB3Col.BackColor = Color.Transparent;
            this.RB3Col.Location = new Point(95, 19);
            this.RB3Col.Name = "RB3Col";
            this.RB3Col.Size = new Size(103, 24);
            this.RB3Col.TabIndex = 1;
            this.RB3Col.Text = "سه ستونه";
            this.RB3Col.UseVisualStyleBackColor = false;
            // 
            // BTNGozaresh
            // 
            this.BTNGozaresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.BTNGozaresh.Location = new Point(12, 614);
            this.BTNGozaresh.Name = "BTNGozaresh";
            this.BTNGozaresh.Size = new Size(817, 37);
            this.BTNGozaresh.TabIndex = 4;
            this.BTNGozaresh.Text = "تهیه گزارش";
            this.BTNGozaresh.UseVisualStyleBackColor = true;
            this.BTNGozaresh.Click += new EventHandler(this.BTNGozaresh_Click);
            // 
            // RadioButton1
            // 
            this.RadioButton1.BackColor = Color.Transparent;
            this.RadioButton1.Checked = true;
            this.RadioButton1.Location = new Point(383, 19);
            this.RadioButton1.Name = "RadioButton1";
            this.RadioButton1.Size = new Size(119, 24);
            this.RadioButton1.TabIndex = 0;
            this.RadioButton1.TabStop = true;
            this.RadioButton1.Text = "دو ستونه";
            this.RadioButton1.UseVisualStyleBackColor = false;
            // 
            // RadioButton3
            // 
            this.RadioButton3.BackColor = Color.Transparent;
            this.RadioButton3.Location = new Point(135, 19);
            this.RadioButton3.Name = "RadioButton3";
            this.RadioButton3.Size = new Size(94, 24);
            this.RadioButton3.TabIndex = 0;
            this.RadioButton3.Text = "شش ستونه";
            this.RadioButton3.UseVisualStyleBackColor = false;
            // 
            // RB6
            // 
            this.RB6.BackColor = Color.Transparent;
            this.RB6.Location = new Point(135, 19);
            this.RB6.Name = "RB6";
            this.RB6.Size = new Size(94, 24);
            this.RB6.TabIndex = 0;
            this.RB6.Text = "شش ستونه";
            this.RB6.UseVisualStyleBackColor = false;
            // 
            // RB3
            // 
            this.RB3.BackColor = Color.Transparent;
            this.RB3.Checked = true;
            this.RB3.Location = new Point(313, 19);
            this.RB3.Name = "RB3";
            this.RB3.Size = new Size(119, 24);
            this.RB3.TabIndex = 1;
            this.RB3.TabStop = true;
            this.RB3.Text = "سه ستونه";
            this.RB3.UseVisualStyleBackColor = false;
            // 
            // UcDate1
            // 
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.ContextGuid = null;
            this.UcDate1.Date1 = new DateTime(2023, 7, 27, 0, 0, 0, 0);
            this.UcDate1.Date2 = new DateTime(2023, 7, 27, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableDate = true;
            this.UcDate1.EnableLast30 = true;
            this.UcDate1.Location = new Point(12, 12);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = RightToLeft.Yes;
            this.UcDate1.SanadType = 0;
            this.UcDate1.SelectionType = GardeshHesab.Tafsil;
            this.UcDate1.Size = new Size(514, 184);
            this.UcDate1.TabIndex = 2;
            this.UcDate1.VisibleChanged += new EventHandler(this.UcDate1_VisibleChanged);
            this.UcDate1.Resize += new EventHandler(this.UcDate1_Resize);
            // 
            // ucKol1
            // 
            this.ucKol1.Code_1 = 0L;
            this.ucKol1.Code_2 = 9999999L;
            this.ucKol1.Code_Special = "";
            this.ucKol1.ContextGuid = null;
            this.ucKol1.Enable = true;
            this.ucKol1.ISKol = false;
            this.ucKol1.Location = new Point(12, 202);
            this.ucKol1.Name = "ucKol1";
            this.ucKol1.RightToLeft = RightToLeft.Yes;
            this.ucKol1.Size = new Size(514, 128);
            this.ucKol1.TabIndex = 5;
            this.ucKol1.Type = UCKol.SearchType.All;
            // 
            // ucMoein1
            // 
            this.ucMoein1.Code_1 = "0";
            this.ucMoein1.Code_2 = "9999999";
            this.ucMoein1.Code_Special = "";
            this.ucMoein1.CodeKol = "";
            this.ucMoein1.ContextGuid = null;
            this.ucMoein1.Enable = true;
            this.ucMoein1.ISKol = false;
            this.ucMoein1.Location = new Point(12, 336);
            this.ucMoein1.Name = "ucMoein1";
            this.ucMoein1.ParentCode = 0L;
            this.ucMoein1.RightToLeft = RightToLeft.Yes;
            this.ucMoein1.Size = new Size(514, 150);
            this.ucMoein1.TabIndex = 6;
            this.ucMoein1.Type = UCMoein.SearchType.All;
            // 
            // ucTafsil1
            // 
            this.ucTafsil1.Code_1 = "0";
            this.ucTafsil1.Code_2 = "9999999999";
            this.ucTafsil1.Code_Special = "";
            this.ucTafsil1.ContextGuid = null;
            this.ucTafsil1.Enable = true;
            this.ucTafsil1.Location = new Point(12, 492);
            this.ucTafsil1.Name = "ucTafsil1";
            this.ucTafsil1.RightToLeft = RightToLeft.Yes;
            this.ucTafsil1.Size = new Size(513, 116);
            this.ucTafsil1.TabIndex = 7;
            this.ucTafsil1.Type = UCTafsil.SearchType.All;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbTarazTypeTafsil);
            this.groupBox2.Controls.Add(this.rbTarazTypeMoein);
            this.groupBox2.Controls.Add(this.rbTarazTypeKol);
            this.groupBox2.Location = new Point(532, 98);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(302, 121);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            // 
            // rbTarazTypeTafsil
            // 
            this.rbTarazTypeTafsil.BackColor = Color.Transparent;
            this.rbTarazTypeTafsil.Location = new Point(0, 79);
            this.rbTarazTypeTafsil.Name = "rbTarazTypeTafsil";
            this.rbTarazTypeTafsil.Size = new Size(293, 24);
            this.rbTarazTypeTafsil.TabIndex = 0;
            this.rbTarazTypeTafsil.Text = "تراز حسابهای تفصیلی";
            this.rbTarazTypeTafsil.UseVisualStyleBackColor = false;
            this.rbTarazTypeTafsil.CheckedChanged += new EventHandler(this.rbTarazType_CheckedChanged);
            // 
            // rbTarazTypeMoein
            // 
            this.rbTarazTypeMoein.BackColor = Color.Transparent;
            this.rbTarazTypeMoein.Checked = true;
            this.rbTarazTypeMoein.Location = new Point(0, 49);
            this.rbTarazTypeMoein.Name = "rbTarazTypeMoein";
            this.rbTarazTypeMoein.Size = new Size(293, 24);
            this.rbTarazTypeMoein.TabIndex = 1;
            this.rbTarazTypeMoein.TabStop = true;
            this.rbTarazTypeMoein.Text = "تراز حسابهای دفتر معین";
            this.rbTarazTypeMoein.UseVisualStyleBackColor = false;
            this.rbTarazTypeMoein.CheckedChanged += new EventHandler(this.rbTarazType_CheckedChanged);
            // 
            // rbTarazTypeKol
            // 
            this.rbTarazTypeKol.BackColor = Color.Transparent;
            this.rbTarazTypeKol.Location = new Point(0, 19);
            this.rbTarazTypeKol.Name = "rbTarazTypeKol";
            this.rbTarazTypeKol.Size = new Size(293, 24);
            this.rbTarazTypeKol.TabIndex = 0;
            this.rbTarazTypeKol.Text = "تراز حسابهای دفتر کل";
            this.rbTarazTypeKol.UseVisualStyleBackColor = false;
            this.rbTarazTypeKol.CheckedChanged += new EventHandler(this.rbTarazType_CheckedChanged);
            // 
            // FRMFilterTarazeHesab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(841, 663);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.ucTafsil1);
            this.Controls.Add(this.ucMoein1);
            this.Controls.Add(this.ucKol1);
            this.Controls.Add(this.BTNGozaresh);
            this.Controls.Add(this.UcDate1);
            this.Controls.Add(this.GroupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterTarazeHesab";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "تراز حسابها";
            this.FormClosed += new FormClosedEventHandler(this.FRMFilterTarazeHesab_FormClosed);
            this.Load += new EventHandler(this.FRMFilterTarazeHesab_Load);
            this.KeyDown += new KeyEventHandler(this.FRMFilterTarazeHesab_KeyDown);
            this.GroupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
