/*
 * Shows a filter dialog for accounting and stock reports, then opens the matching report form or
 * hands the chosen filter values back to the caller. A constructor fixes the report Type and fills
 * ListOrder, which says which filter controls are shown and in what order. On Load,
 * SetContextAsync passes the context to every control and ReDesign stacks the visible ones. Then
 * FillGuidAsync lets the user pick an entity and sets the title, or SetTitle sets a fixed title
 * when SelectedGuid was set beforehand. BTNOK_Click reads the controls and builds the report for
 * Type.
 */
using AccountingUi.Report.Sorthaye_Mali;
using AccountingUi.Sandogh;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Entities.WebErrorLog;

namespace AccountingUi.Report.Filter_Forms
{
   /// <summary>
   /// Designer-style form whose filter controls all sit inside PanelEx1, which fills the client
   /// area. The layout set in InitializeComponent is only a starting point, because ReDesign moves
   /// and hides the controls at run time.
   /// </summary>
   [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
   public class FRMFilterForms : FormCustom.Cache.CacheBaseForm
   {

      // Form overrides dispose to clean up the component list.
      [System.Diagnostics.DebuggerNonUserCode()]
      protected override void Dispose(bool disposing)
      {
         // The finally block makes base.Dispose run even if disposing the component container
         // throws.
         try
         {
            if (components is not null)
            {
               components.Dispose();
            }
         }
         finally
         {
            base.Dispose(disposing);
         }
      }

      // Required by the Windows Form Designer
      private System.ComponentModel.IContainer components;

      // NOTE: The following procedure is required by the Windows Form Designer
      // It can be modified using the Windows Form Designer.  
      // Do not modify it using the code editor.
      [System.Diagnostics.DebuggerStepThrough()]
      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMSSave = new System.Windows.Forms.ToolStripMenuItem();
            this.ucSanadStatusReports1 = new AccountingUi.Report.UC.UcSanadStatusReports();
            this.UcTafsil1 = new AccountingUi.Report.UC.UCTafsil();
            this.UcMoein1 = new AccountingUi.Report.UC.UCMoein();
            this.UcTafsilSingle1 = new AccountingUi.Report.UC.UCTafsilSingle();
            this.UcMoeinSingle1 = new AccountingUi.Report.UC.UCMoeinSingle();
            this.UcCustGroup1 = new AccountingUi.Report.UC.UCCustGroup();
            this.BTNOK = new DevComponents.DotNetBar.ButtonX();
            this.UcHesab1 = new AccountingUi.Report.UC.UCHesab();
            this.UcDate1 = new AccountingUi.Report.UC.UCDate();
            this.PanelEx1.SuspendLayout();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx1.ContextMenuStrip = this.ContextMenuStrip1;
            this.PanelEx1.Controls.Add(this.ucSanadStatusReports1);
            this.PanelEx1.Controls.Add(this.UcTafsil1);
            this.PanelEx1.Controls.Add(this.UcMoein1);
            this.PanelEx1.Controls.Add(this.UcTafsilSingle1);
            this.PanelEx1.Controls.Add(this.UcMoeinSingle1);
            this.PanelEx1.Controls.Add(this.UcCustGroup1);
            this.PanelEx1.Controls.Add(this.BTNOK);
            this.PanelEx1.Controls.Add(this.UcHesab1);
            this.PanelEx1.Controls.Add(this.UcDate1);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(622, 393);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMSSave});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(168, 26);
            // 
            // CMSSave
            // 
            this.CMSSave.Name = "CMSSave";
            this.CMSSave.Size = new System.Drawing.Size(167, 22);
            this.CMSSave.Text = "ذخیره تنظیمات فرم";
            this.CMSSave.Click += new System.EventHandler(this.CMSSave_Click);
            // 
            // ucSanadStatusReports1
            // 
            this.ucSanadStatusReports1.Enable = true;
            this.ucSanadStatusReports1.Location = new System.Drawing.Point(12, 231);
            this.ucSanadStatusReports1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucSanadStatusReports1.Name = "ucSanadStatusReports1";
            this.ucSanadStatusReports1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadStatusReports1.Size = new System.Drawing.Size(598, 181);
            this.ucSanadStatusReports1.TabIndex = 12;
            this.ucSanadStatusReports1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // UcTafsil1
            // 
            this.UcTafsil1.Code_1 = "1";
            this.UcTafsil1.Code_2 = "1";
            this.UcTafsil1.Code_Special = "";
            this.UcTafsil1.ContextGuid = null;
            this.UcTafsil1.Enable = true;
            this.UcTafsil1.Location = new System.Drawing.Point(12, 199);
            this.UcTafsil1.Name = "UcTafsil1";
            this.UcTafsil1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTafsil1.Size = new System.Drawing.Size(598, 116);
            this.UcTafsil1.TabIndex = 11;
            this.UcTafsil1.Type = AccountingUi.Report.UC.UCTafsil.SearchType.FromCode2Code;
            this.UcTafsil1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // UcMoein1
            // 
            this.UcMoein1.Code_1 = "1";
            this.UcMoein1.Code_2 = "1";
            this.UcMoein1.Code_Special = "";
            this.UcMoein1.CodeKol = "";
            this.UcMoein1.ContextGuid = null;
            this.UcMoein1.Enable = true;
            this.UcMoein1.ISKol = false;
            this.UcMoein1.Location = new System.Drawing.Point(12, 168);
            this.UcMoein1.Name = "UcMoein1";
            this.UcMoein1.ParentCode = ((long)(0));
            this.UcMoein1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcMoein1.Size = new System.Drawing.Size(598, 150);
            this.UcMoein1.TabIndex = 10;
            this.UcMoein1.Type = AccountingUi.Report.UC.UCMoein.SearchType.FromCode2Code;
            this.UcMoein1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // UcTafsilSingle1
            // 
            this.UcTafsilSingle1.Access = null;
            this.UcTafsilSingle1.ContextGuid = null;
            this.UcTafsilSingle1.Enable = true;
            this.UcTafsilSingle1.Location = new System.Drawing.Point(12, 141);
            this.UcTafsilSingle1.Name = "UcTafsilSingle1";
            this.UcTafsilSingle1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTafsilSingle1.Size = new System.Drawing.Size(598, 64);
            this.UcTafsilSingle1.TabIndex = 9;
            this.UcTafsilSingle1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // UcMoeinSingle1
            // 
            this.UcMoeinSingle1.ContextGuid = null;
            this.UcMoeinSingle1.Enable = true;
            this.UcMoeinSingle1.Location = new System.Drawing.Point(12, 109);
            this.UcMoeinSingle1.MoeinGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.UcMoeinSingle1.Name = "UcMoeinSingle1";
            this.UcMoeinSingle1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcMoeinSingle1.Size = new System.Drawing.Size(598, 66);
            this.UcMoeinSingle1.TabIndex = 8;
            this.UcMoeinSingle1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // UcCustGroup1
            // 
            this.UcCustGroup1.ContextGuid = null;
            this.UcCustGroup1.Enable = true;
            this.UcCustGroup1.Location = new System.Drawing.Point(12, 76);
            this.UcCustGroup1.Name = "UcCustGroup1";
            this.UcCustGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcCustGroup1.Size = new System.Drawing.Size(598, 62);
            this.UcCustGroup1.TabIndex = 7;
            this.UcCustGroup1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // BTNOK
            // 
            this.BTNOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.BTNOK.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNOK.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNOK.Location = new System.Drawing.Point(12, 326);
            this.BTNOK.Name = "BTNOK";
            this.BTNOK.Size = new System.Drawing.Size(598, 55);
            this.BTNOK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.BTNOK.TabIndex = 6;
            this.BTNOK.Text = "تهیه گزارش";
            this.BTNOK.Click += new System.EventHandler(this.BTNOK_Click);
            // 
            // UcHesab1
            // 
            this.UcHesab1.Access = null;
            this.UcHesab1.ContextGuid = null;
            this.UcHesab1.EnalbleControl = true;
            this.UcHesab1.HeaderText = "طرف حساب";
            this.UcHesab1.HGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.UcHesab1.HType = 1;
            this.UcHesab1.Location = new System.Drawing.Point(12, 43);
            this.UcHesab1.Name = "UcHesab1";
            this.UcHesab1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcHesab1.Size = new System.Drawing.Size(598, 115);
            this.UcHesab1.TabIndex = 1;
            this.UcHesab1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // UcDate1
            // 
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.ContextGuid = null;
            this.UcDate1.Date1 = new System.DateTime(2023, 10, 17, 0, 0, 0, 0);
            this.UcDate1.Date2 = new System.DateTime(2023, 10, 17, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableDate = true;
            this.UcDate1.EnableLast30 = true;
            this.UcDate1.Location = new System.Drawing.Point(12, 12);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDate1.SanadType = 0;
            this.UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.Misali;
            this.UcDate1.Size = new System.Drawing.Size(598, 181);
            this.UcDate1.TabIndex = 0;
            this.UcDate1.Resize += new System.EventHandler(this.UcHesab1_Resize);
            // 
            // FRMFilterForms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 393);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterForms";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FRMFilterForms_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMFilterForms_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

      }
      internal DevComponents.DotNetBar.PanelEx PanelEx1;
      internal Report.UC.UCDate UcDate1;
      internal DevComponents.DotNetBar.ButtonX BTNOK;
      internal Report.UC.UCHesab UcHesab1;
      internal Report.UC.UCCustGroup UcCustGroup1;
      internal Report.UC.UCTafsilSingle UcTafsilSingle1;
      internal Report.UC.UCMoeinSingle UcMoeinSingle1;
      internal Report.UC.UCTafsil UcTafsil1;
      internal Report.UC.UCMoein UcMoein1;
      internal ContextMenuStrip ContextMenuStrip1;
      internal ToolStripMenuItem CMSSave;
      /// <summary>
      /// Set true by the second and third constructors. It only matters when Type is None:
      /// BTNOK_Click then opens the tafsil/moein report instead of returning the filter values to
      /// the caller.
      /// </summary>
      private bool _Sanad;
      private Report.UC.UcSanadStatusReports ucSanadStatusReports1;

      /// <summary>
      /// An empty value on Load makes FillGuidAsync open a picker for the report types that need
      /// one. A caller can set it after construction and before showing the form to skip the
      /// picker, in which case SetTitle runs instead.
      /// </summary>
      public Guid SelectedGuid { get; set; } = Guid.Empty;
      /// <summary>
      /// Holds one entry per filter control with its sort order and visibility flag. ReDesign sorts
      /// it by Order and stacks the visible controls in that order. The constructors fill it only
      /// after InitializeComponent has created the controls, so no entry holds a null control.
      /// </summary>
      private System.Collections.Generic.List<UCOrder> ListOrder = new System.Collections.Generic.List<UCOrder>();
      /// <summary>
      /// Get-only, so it can be assigned only in the constructors. The first two constructors set
      /// None, and the third takes it from its argument.
      /// </summary>
      private PacketParser.Entities.ENFilterType Type { get; }
      /// <summary>
      /// DateM1, DateM2 and the properties below are outputs. The constructors start both dates at
      /// the current time, and BTNOK_Click overwrites all of them from the controls on the None
      /// path without _Sanad, just before it returns DialogResult.OK.
      /// </summary>
      public DateTime DateM1 { get; set; }
      public PacketParser.Entities.GardeshHesab SelectionType { get; set; }
      public DateTime DateM2 { get; set; }
      public Guid GuidHesab { get; set; }
      public Guid CustGroupGuid { get; set; }
      public Guid MoeinGuid { get; set; }
      public Guid TafsilGuid { get; set; }
      public string MoeinCode1 { get; set; }
      public string MoeinCode2 { get; set; }
      public string TafsilCode1 { get; set; }
      public string TafsilCode2 { get; set; }
      /// <summary>
      /// Assigned only in the first constructor. Forms built by the other two constructors pass a
      /// null Access to the controls and to the report forms they open.
      /// </summary>
      public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

      /// <summary>
      /// Lays the visible controls out top to bottom with a 10-pixel gap, puts the OK button under
      /// them and sets the form height from the total. For example, a visible UcDate1 of height 181
      /// at order 0 and a visible UcMoein1 of height 150 at order 3 give tops 10 and 201. The
      /// button then sits at 361, and the form height is 361 + 55 + 50 = 466.
      /// </summary>
      private void ReDesign()
      {
         try
         {
            var Space = 10;
            var Height = Space;

            // If the list is empty, only the button is placed: its top is 10 and the form height
            // is 115.
            if (ListOrder.Count > 0)
            {
               // OrderBy is a stable sort, so entries with the same Order keep the order in which
               // they were added. For example, in the third constructor with ResidSupply, UcHesab1
               // and the status control both have order 1, and UcHesab1 stays first but is hidden.
               ListOrder = ListOrder.OrderBy(e => e.Order).ToList();
               foreach (var item in ListOrder)
               {
                  if (item.Visible)
                  {
                     item.UC.Visible = true;
                     item.UC.Top = Height;
                     // Hidden controls add no height, so the visible ones close up without leaving
                     // gaps.
                     Height += item.UC.Height + Space;
                  }
                  else
                  {
                     item.UC.Visible = false;
                  }
               }
            }

            BTNOK.Top = Height;
            // Adds the button height and five gaps (50 pixels) of bottom margin, which also covers
            // the form's title bar.
            Height += BTNOK.Height + 5 * Space;
            this.Height = Height;
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Passes the same context string to each filter control, and Access to the two controls that
      /// take it. Load calls it with ContextGuid, so the argument and the ContextGuid property used
      /// for the cashier lookup hold the same value.
      /// </summary>
      private async Task SetContextAsync(string contextGuid)
      {
         try
         {
            UcDate1.ContextGuid = contextGuid;
            UcHesab1.ContextGuid = contextGuid;
            UcHesab1.Access = Access;
            UcCustGroup1.ContextGuid = contextGuid;
            UcMoein1.ContextGuid = contextGuid;
            UcTafsil1.ContextGuid = contextGuid;
            UcMoeinSingle1.ContextGuid = contextGuid;
            UcTafsilSingle1.ContextGuid = contextGuid;
            UcTafsilSingle1.Access = Access;
            // Only the receipt report reads the current cashier's saved status selection, so only
            // that report preloads the status control.
            if (Type == PacketParser.Entities.ENFilterType.ResidSupply)
            {
               var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
               // The status control is filled on the UI thread and awaited, so Load goes on after
               // its list is populated.
               await ucSanadStatusReports1.SetContextGuidAsync(ContextGuid, Document.Resid, cashier?.Settings?.Resids?.SelectedStatus);
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// For each report type, opens a picker when the report is about one entity, stores the
      /// chosen entity in SelectedGuid and sets the window title. Exceptions, including the one
      /// thrown for an unlisted type, are logged and leave the title unchanged.
      /// </summary>
      private async Task FillGuidAsync(ENFilterType type)
      {
         try
         {
            switch (type)
            {
               case ENFilterType.Customer:
                  {
                     var frm = new AccountingUi.Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
                     FormCustom.Utilities.CheckVisibility(this);
                     // If the picker is cancelled, SelectedGuid keeps its value. The lookup below
                     // still runs, and a null result leaves the title without a name, because
                     // cus?.FullName gives null and the concatenation treats it as empty.
                     if (frm.ShowDialog(this) == DialogResult.OK)
                     {
                        SelectedGuid = frm.SelectedGuid;
                     }
                     var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, SelectedGuid);

                     Text = "گزارش گردش عملکرد " + cus?.FullName;
                     break;
                  }

               case ENFilterType.HezinehSanad:
                  {
                     Text = "گزارش گردش عملکرد هزینه ";
                     break;
                  }

               case ENFilterType.SandoghCompare:
                  {
                     var frm = new FRMSandoghMain(ContextGuid, true, Access);
                     if (frm.ShowDialog(this) == DialogResult.OK)
                     {
                        SelectedGuid = frm.Guid;
                     }
                     var sand = await SandoghBusiness.GetAsync(ContextGuid, SelectedGuid, CancellationToken.None);
                     Text = "گزارش گردش عملکرد صندوق " + sand?.Name;
                     break;
                  }

               case ENFilterType.BankCompare:
                  {
                     // Unlike the other pickers, this one is shown modelessly, so the method
                     // returns at once. SelectedGuid and the title are set later in
                     // Frm__FormClosed.
                     var frm = new AccountingUi.Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, true, false);
                     frm.FormClosed += Frm__FormClosed;
                     frm.Show(this);
                     break;
                  }

               case ENFilterType.HesabSanad:
                  {
                     Text = "گزارش گردش عملکرد حساب ";
                     break;
                  }

               case ENFilterType.Rozname:
                  {
                     Text = "گزارش دفتر روزنامه ";
                     break;
                  }
               case ENFilterType.TransactionPerDay:
                  {
                     Text = "گزارش کارکرد روزانه ";
                     break;
                  }

               case ENFilterType.TafsilSanad:
                  {
                     var frm = new AccountingUi.Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
                     if (frm.ShowDialog(this) == DialogResult.OK)
                     {
                        SelectedGuid = frm.SelectedGuid;
                     }
                     var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, SelectedGuid);

                     Text = "گزارش تفصیلی حساب " + cus?.FullName;
                     break;
                  }

               case ENFilterType.RoznameKol:
                  {
                     Text = "گزارش دفتر روزنامه در سطح حسابهای کل ";
                     break;
                  }

               case ENFilterType.CustomerArzi:
                  {
                     var frm = new AccountingUi.Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
                     if (frm.ShowDialog(this) == DialogResult.OK)
                     {
                        SelectedGuid = frm.SelectedGuid;
                     }
                     var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, SelectedGuid);

                     Text = "گزارش گردش ارزی " + cus?.FullName;
                     break;
                  }

               // Both production report types share one title, but BTNOK_Click opens a different
               // form for each.
               case ENFilterType.ProdutsProduce:
               case ENFilterType.ProductionStateSpecial:
                  {
                     Text = "گزارش تولید";

                     break;
                  }
               case ENFilterType.ExaminationCustomers:
                  {
                     Text = "گزارش گردش عملکرد اشخاص";
                     break;
                  }

               case ENFilterType.ResidSupply:
                  {
                     Text = "گزارش رسیدهای تحویل کالا";

                     // Load disabled the save menu item just before this runs, so only the receipt
                     // report can save its filter preferences.
                     CMSSave.Enabled = true;

                     var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                     // When the cashier, its settings or its receipt settings are missing, both
                     // controls fall back to enabled.
                     UcDate1.Enable = cashier?.Settings?.Resids?.DisplayFilterDate ?? true;
                     ucSanadStatusReports1.Enable = cashier?.Settings?.Resids?.DisplayFilterStatus ?? true;
                     break;
                  }

               case ENFilterType.EnbargardaniKala:
                  {
                     Text = "گزارش انبارگردانی";

                     break;
                  }

               case ENFilterType.EnteghalKala:
                  {
                     Text = "گزارش انتقال کالا بین انبارها";
                     break;
                  }

               // These types need no picker and no title here. They are listed so they do not
               // reach the default branch, which throws.
               case ENFilterType.BardashtSanad:
               case ENFilterType.BalanceScale:
               case ENFilterType.BalanceScaleMablaghi:
               case ENFilterType.GardeshKardex:
               case ENFilterType.None:
                  {
                     break;
                  }

               default:
                  {
                     throw new ArgumentOutOfRangeException(nameof(type), type, null);
                  }
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }
      /// <summary>
      /// Runs when the modeless bank picker closes, whatever the close reason. It takes that form's
      /// SelectedGuid, looks the bank up and puts its name in the title.
      /// </summary>
      private async void Frm__FormClosed(object sender, FormClosedEventArgs e)
      {
         try
         {
            var frm = (AccountingUi.Bank.BankDefenition.FrmBankHesabMain)sender;
            // Unsubscribing drops this form's handler from the closed picker, so the picker is not
            // left holding a reference to this form.
            frm.FormClosed -= Frm__FormClosed;
            SelectedGuid = frm.SelectedGuid;
            var bank = await EntityCache.Business.Accounting.BankBusiness.GetAsync(ContextGuid, SelectedGuid, CancellationToken.None);
            Text = "گزارش گردش عملکرد بانک " + bank?.Name;
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }
      /// <summary>
      /// Lets the caller choose, for each of seven filter controls, whether it is shown (bool) and
      /// where it goes (short order). The status control is always hidden at order 7. With Type
      /// None and _Sanad false, OK copies the filter values into the public properties and closes
      /// the dialog with OK.
      /// </summary>
      public FRMFilterForms(string contextGuid, bool UCDate, short orderDate, bool UCCus, short OrderCus, bool UCCustGroup, short OrderCustGroup, bool UCMoeinSingle, short OrderMoeinSingle
                            , bool UCMoein, short OrderMoein, bool UCTafsilSingle, short OrderTafsilSingle, bool UCTafsil, short OrderTafsil, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
      {
         try
         {
            DateM1 = DateTime.Now;
            DateM2 = DateTime.Now;
            // Must come before the ListOrder entries are added, because it creates the controls
            // they point to.
            InitializeComponent();
            Access = menu;
            ListOrder.Add(new UCOrder(nameof(UcDate1), UcDate1, orderDate, UCDate));
            ListOrder.Add(new UCOrder(nameof(UcHesab1), UcHesab1, OrderCus, UCCus));
            ListOrder.Add(new UCOrder("UcCusrGroup1", UcCustGroup1, OrderCustGroup, UCCustGroup));
            ListOrder.Add(new UCOrder(nameof(UcMoein1), UcMoein1, OrderMoein, UCMoein));
            ListOrder.Add(new UCOrder(nameof(UcMoeinSingle1), UcMoeinSingle1, OrderMoeinSingle, UCMoeinSingle));
            ListOrder.Add(new UCOrder(nameof(UcTafsil1), UcTafsil1, OrderTafsil, UCTafsil));
            ListOrder.Add(new UCOrder(nameof(UcTafsilSingle1), UcTafsilSingle1, OrderTafsilSingle, UCTafsilSingle));
            ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 7, false));
            Type = PacketParser.Entities.ENFilterType.None;
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Builds a fixed layout with the date, the moein range and the tafsil range shown. It can
      /// preselect one moein and one tafsil account so that BTNOK_Click opens the tafsil/moein
      /// report directly.
      /// </summary>
      public FRMFilterForms(string contextGuid, Guid moeinGId, Guid tafsilGId) : base(contextGuid)
      {
         DateM1 = DateTime.Now;
         DateM2 = DateTime.Now;
         try
         {
            InitializeComponent();
            _Sanad = true;
            ListOrder.Add(new UCOrder(nameof(UcDate1), UcDate1, 0, true));
            ListOrder.Add(new UCOrder(nameof(UcHesab1), UcHesab1, 1, false));
            ListOrder.Add(new UCOrder("UcCusrGroup1", UcCustGroup1, 2, false));
            ListOrder.Add(new UCOrder(nameof(UcMoein1), UcMoein1, 3, true));
            ListOrder.Add(new UCOrder(nameof(UcMoeinSingle1), UcMoeinSingle1, 4, false));
            ListOrder.Add(new UCOrder(nameof(UcTafsil1), UcTafsil1, 5, true));
            ListOrder.Add(new UCOrder(nameof(UcTafsilSingle1), UcTafsilSingle1, 6, false));
            ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 7, false));
            Type = PacketParser.Entities.ENFilterType.None;
            if (moeinGId != Guid.Empty)
            {
               // If the moein lookup returns null, ParentCode falls back to 0 and Code_Special to
               // null.
               var moein = MoeinBusiness.Get(ContextGuid, moeinGId);
               // Checks ChKol and RBSpecialCode and sets the moein's kol code as ParentCode, so
               // the moein control searches one special code under that kol.
               UcMoein1.ChKol.Checked = true;
               UcMoein1.ParentCode = moein?.GetKol()?.Code ?? default;
               UcMoein1.RBSpecialCode.Checked = true;
               UcMoein1.Code_Special = moein?.Code.ToString();
            }
            if (tafsilGId != Guid.Empty)
            {
               // Kept here because the report opened on OK takes this guid, not a value read from
               // UcTafsil1.
               TafsilGuid = tafsilGId;
               var tafsil = TafsilBusiness.Get(ContextGuid, tafsilGId);
               UcTafsil1.RBSpecialCode.Checked = true;
               UcTafsil1.Code_Special = tafsil.Code.ToString();
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Shows only the date filter. For the receipt report, it also shows the status filter at
      /// order 1, which places it right after the date. _Sanad is set, but it only affects the None
      /// type.
      /// </summary>
      public FRMFilterForms(string contextGuid, PacketParser.Entities.ENFilterType type) : base(contextGuid)
      {
         DateM1 = DateTime.Now;
         DateM2 = DateTime.Now;
         try
         {
            InitializeComponent();
            Type = type;
            _Sanad = true;
            ListOrder.Add(new UCOrder(nameof(UcDate1), UcDate1, 0, true));
            ListOrder.Add(new UCOrder(nameof(UcHesab1), UcHesab1, 1, false));
            ListOrder.Add(new UCOrder("UcCusrGroup1", UcCustGroup1, 2, false));
            ListOrder.Add(new UCOrder(nameof(UcMoein1), UcMoein1, 3, false));
            ListOrder.Add(new UCOrder(nameof(UcMoeinSingle1), UcMoeinSingle1, 4, false));
            ListOrder.Add(new UCOrder(nameof(UcTafsil1), UcTafsil1, 5, false));
            ListOrder.Add(new UCOrder(nameof(UcTafsilSingle1), UcTafsilSingle1, 6, false));
            if (type == PacketParser.Entities.ENFilterType.ResidSupply)
            {
               ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 1, true));
            }
            else
            {
               ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 7, false));
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Opens the report form for Type, using the dates from UcDate1 and, where needed,
      /// SelectedGuid. Types without a case here leave frm null, so clicking does nothing. Errors
      /// are logged.
      /// </summary>
      public async void BTNOK_Click(object sender, EventArgs e)
      {
         try
         {
            CacheBaseForm frm = null;
            switch (Type)
            {
               case PacketParser.Entities.ENFilterType.Customer:
               case PacketParser.Entities.ENFilterType.SandoghCompare:
               case PacketParser.Entities.ENFilterType.BankCompare:
               case PacketParser.Entities.ENFilterType.ExaminationCustomers:
                  {
                     // The person-turnover reports need SelectedGuid to resolve to a tafsil
                     // account in the accounting system. Otherwise an error is shown and no report
                     // opens.
                     var cus = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, SelectedGuid);
                     if (cus is null)
                     {
                        this.ShowError("حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                        return;
                     }

                     frm = new FRMRPTGardeshPerson(ContextGuid, Access, cus, UcDate1.Date1, UcDate1.Date2, true);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.TafsilSanad:
                  {
                     var cus = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, SelectedGuid);
                     if (cus is null)
                     {
                        this.ShowError("حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                        return;
                     }

                     // Same report as the customer group above, but the final flag is false here
                     // and true there.
                     frm = new FRMRPTGardeshPerson(ContextGuid, Access, cus, UcDate1.Date1, UcDate1.Date2, false);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.Rozname:
                  {
                     frm = new Sorthaye_Mali.Rozname.FRMRozname(ContextGuid, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.RoznameKol:
                  {
                     frm = new Sorthaye_Mali.Rozname.FRMRoznameKol(ContextGuid, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.BalanceScale:
                  {
                     frm = new AccountingUi.Products.Report.Kardex.FRMProductsReport_Date(ContextGuid, Products.Report.Kardex.FRMProductsReport_Date.KardexType.QT, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.BalanceScaleMablaghi:
                  {
                     frm = new AccountingUi.Products.Report.Kardex.FRMProductsReport_Date(ContextGuid, Products.Report.Kardex.FRMProductsReport_Date.KardexType.Dec, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.GardeshKardex:
                  {
                     frm = new AccountingUi.Products.Report.Kardex.FRMProductsReport_Date(ContextGuid, Products.Report.Kardex.FRMProductsReport_Date.KardexType.Both, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.CustomerArzi:
                  {
                     frm = new AccountingUi.Report.Customers.FRMGardeshArzi(ContextGuid, SelectedGuid, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.EnteghalKala:
                  {
                     frm = new Products.Enteghal.FRMEnteghalMain(ContextGuid, Access, UcDate1.Date1, UcDate1.Date2);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.EnbargardaniKala:
                  {
                     frm = new Products.AnbarGardani.FRMAnbarGardani(ContextGuid, false, Access, UcDate1.Date1, UcDate1.Date2);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.ProdutsProduce:
                  {
                     var filter = new TolidSummaryFilter()
                     {
                        DateFrom = UcDate1.Date1,
                        DateTo = UcDate1.Date2,
                     };
                     frm = new AccountingUi.Tolid.Summary.frmTolidSummaryMain(ContextGuid, filter);
                     break;
                  }

               case PacketParser.Entities.ENFilterType.ProductionStateSpecial:
                  {
                     frm = new AccountingUi.Tolid.FRMTolidMain(ContextGuid, UcDate1.Date1, UcDate1.Date2, Access);
                     break;
                  }
               case PacketParser.Entities.ENFilterType.ResidSupply:
                  {
                     // Sends the status ids chosen in the status control. If nothing is selected,
                     // SelectedItems may be null, and the null-conditional then leaves
                     // SelectedStatus null.
                     var filter = new ResidFilter()
                     {
                        DateFrom = UcDate1.Date1,
                        DateTo = UcDate1.Date2,
                        SelectedStatus = ucSanadStatusReports1.SelectedItems?.Select(q => q.Id).ToList()
                     };
                     frm = new AccountingUi.Resid.frmResidMainNew(ContextGuid, Access, filter);
                     break;
                  }
               case PacketParser.Entities.ENFilterType.None:
                  {
                     if (_Sanad)
                     {
                        // Passes UcMoein1.Code_Special both as the start and the end of the moein
                        // range, together with the TafsilGuid set by the second constructor. The
                        // report is shown modally and the method returns, so the filter dialog
                        // stays open.
                        frm = new FRMRPT_TafsilMoeins(ContextGuid, UcDate1.Date1, UcDate1.Date2, TafsilGuid, UcMoein1.Code_Special, UcMoein1.Code_Special, Access);
                        FormCustom.Utilities.CheckVisibility(this);
                        frm.ShowDialog(this);
                        return;
                     }

                     DateM1 = UcDate1.Date1;
                     DateM2 = UcDate1.Date2;
                     GuidHesab = UcHesab1.HGuid;
                     CustGroupGuid = UcCustGroup1.GroupGuid;
                     MoeinGuid = UcMoeinSingle1.MoeinGuid;
                     TafsilGuid = UcTafsilSingle1.GetHesabGuid();
                     MoeinCode1 = UcMoein1.Code_1;
                     MoeinCode2 = UcMoein1.Code_2;
                     TafsilCode1 = UcTafsil1.Code_1;
                     TafsilCode2 = UcTafsil1.Code_2;
                     SelectionType = UcDate1.SelectionType;
                     // Setting DialogResult on a form shown with ShowDialog closes it. The caller
                     // then reads the properties filled just above.
                     DialogResult = DialogResult.OK;
                     break;
                  }
            }

            if (frm is not null)
            {
               // This method never closes the filter dialog itself, so the user can run the same
               // report again with other dates.
               await frm.ShowAsync(this);
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Shared Resize handler for every filter control. When one of them changes height, the stack
      /// is rebuilt so the controls below it and the button move.
      /// </summary>
      public void UcHesab1_Resize(object sender, EventArgs e)
      {
         ReDesign();
      }

      /// <summary>
      /// KeyPreview is on, so these keys reach the form even while a filter control has focus.
      /// </summary>
      public void FRMFilterForms_KeyDown(object sender, KeyEventArgs e)
      {
         try
         {
            if (e.KeyCode == Keys.Escape)
            {
               DialogResult = DialogResult.Cancel;
               Close();
            }

            else if (e.KeyCode == Keys.F5 & e.Control)
            {
               DialogResult = DialogResult.OK;
               Close();
            }
            else if (e.KeyCode == Keys.F1)
            {
               // Each function key passes its event arguments to UcDate1.GotoMonth, which works
               // out from the key which month to select.
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F2)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F3)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F4)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F5)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F6)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F7)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F8)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F9)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F10)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F11)
            {
               UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.F12)
            {
               UcDate1.GotoMonth(e);
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// The order matters. The controls get their context before ReDesign lays them out and before
      /// FillGuidAsync may open a picker. The save menu item is disabled here, and only
      /// FillGuidAsync re-enables it, for the receipt report. Being async void, its errors are
      /// caught and logged.
      /// </summary>
      private async void FRMFilterForms_Load(object sender, EventArgs e)
      {
         try
         {
            await SetContextAsync(ContextGuid);
            ReDesign();
            CMSSave.Enabled = false;
            // A SelectedGuid set by the caller skips the picker, and only a generic title is set.
            if (this.SelectedGuid == Guid.Empty)
            {
               await FillGuidAsync(Type);
            }
            else
            {
               SetTitle(Type);
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Sets a generic title with no entity name, for use when no picker ran. None clears the
      /// title. Any type not listed throws, and the exception is logged and the title is left
      /// unchanged.
      /// </summary>
      private void SetTitle(PacketParser.Entities.ENFilterType type)
      {
         try
         {
            switch (type)
            {
               case PacketParser.Entities.ENFilterType.Customer:
               case PacketParser.Entities.ENFilterType.ExaminationCustomers:
                  {
                     Text = "گزارش گردش عملکرد مشتریان ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.HezinehSanad:
                  {
                     Text = "گزارش گردش عملکرد هزینه ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.BardashtSanad:
                  {
                     Text = "گزارش گردش عملکرد برداشت ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.SandoghCompare:
                  {
                     Text = "گزارش گردش عملکرد صندوق ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.BankCompare:
                  {
                     Text = "گزارش گردش عملکرد بانک ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.HesabSanad:
                  {
                     Text = "گزارش گردش عملکرد حساب ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.Rozname:
                  {
                     Text = "گزارش دفتر روزنامه ";
                     break;
                  }
               case PacketParser.Entities.ENFilterType.TransactionPerDay:
                  {
                     Text = "گزارش کارکرد روزانه ";
                     break;
                  }
               case PacketParser.Entities.ENFilterType.TafsilSanad:
                  {
                     Text = "گزارش تفصیلی حساب اشخاص ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.RoznameKol:
                  {
                     Text = "گزارش دفتر روزنامه در سطح حسابهای کل ";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.CustomerArzi:
                  {
                     Text = "گزارش گردش ارزی اشخاص";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.EnteghalKala:
                  {
                     Text = "گزارش انتقال کالا بین انبارها";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.EnbargardaniKala:
                  {
                     Text = "گزارش انبارگردانی";
                     break;
                  }

               case PacketParser.Entities.ENFilterType.None:
                  {
                     Text = "";
                     break;
                  }

               default:
                  {
                     throw new ArgumentOutOfRangeException(nameof(type), type, null);
                  }
            }
         }
         catch (Exception exception)
         {
            Log.Error(exception, "");
         }
      }

      /// <summary>
      /// Saves the receipt report's filter preferences into the current cashier's settings: whether
      /// the date and status filters are shown, and which statuses are selected. Any exception is
      /// logged and added to res. The finally block then shows either the collected errors or a
      /// success message.
      /// </summary>
      private async void CMSSave_Click(object sender, EventArgs e)
      {
         PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new();
         try
         {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            cashier.Settings.Resids.DisplayFilterDate = UcDate1.Enable;
            cashier.Settings.Resids.DisplayFilterStatus = ucSanadStatusReports1.Enable;
            // A null SelectedItems stores a null status list, and SetContextAsync later passes
            // that on to the status control as the saved selection.
            cashier.Settings.Resids.SelectedStatus = ucSanadStatusReports1.SelectedItems?.Select(q => q.Id).ToList();
            res.AddReturnedValue(await cashier.SaveAsync(true, cashier.Settings, 0, system));
         }
         catch (Exception exception)
         {
            ErrorLogInstance.StartLog(exception);
            res.AddReturnedValue(exception);
         }
         finally
         {
            if (res.HasError)
            {
               await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            }
            else
            {
               this.ShowMessage("تنظیمات با موفقیت ثبت شد", "پیغام سیستم");
            }
         }
      }
   }
}
