/*
 * Shows six checkboxes over a collapsible panel, UcPane1, and exposes their state as a list of
 * SanadType values through SanadTypeList. Expand and collapse on UcPane1 both call
 * UcPane1_OnCollapse. That handler refreshes Enable from the panel, resizes the control and then
 * raises OnExpandChanged. Enable therefore mirrors UcPane1.Expand rather than holding its own
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Report.UC.NewUserControls
{
    public class UcSanadType : System.Windows.Forms.UserControl
    {
        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource CashierBindingSource;
        internal System.Windows.Forms.CheckBox chbEftetah;
        internal System.Windows.Forms.CheckBox chbMovaghat;
        internal System.Windows.Forms.CheckBox chbCostAndBenefit;
        internal System.Windows.Forms.CheckBox chbEkhtetam;
        internal System.Windows.Forms.CheckBox chbAuto;
        private UcFilterPanelNew UcPane1;
        internal System.Windows.Forms.CheckBox chbNote;

        private bool _enable = true;

        #endregion

        #region Properties

        public List<SanadType> SanadTypeList
        {
            get
            {
                // Built fresh on each read in checkbox order, so no ticks give an empty list
                // rather than null; e.g. only chbMovaghat and chbNote ticked gives [Movaghat,
                // Note].
                var vSanadTypeList = new List<SanadType>();

                if (chbEftetah.Checked)
                {
                    vSanadTypeList.Add(SanadType.Eftetahiye);
                }

                if (chbMovaghat.Checked)
                {
                    vSanadTypeList.Add(SanadType.Movaghat);
                }

                if (chbCostAndBenefit.Checked)
                {
                    vSanadTypeList.Add(SanadType.CostAndBenefit);
                }

                if (chbAuto.Checked)
                {
                    vSanadTypeList.Add(SanadType.Automatic);
                }

                if (chbEkhtetam.Checked)
                {
                    vSanadTypeList.Add(SanadType.Ekhtetamiye);
                }

                if (chbNote.Checked)
                {
                    vSanadTypeList.Add(SanadType.Note);
                }

                return vSanadTypeList;
            }
            set
            {
                try
                {
                    // A null or empty list leaves the current ticks as they are instead of
                    // clearing them.
                    if (value == null || !value.Any())
                    {
                        return;
                    }

                    // Each box is set from membership, so boxes whose type is absent get cleared;
                    // duplicates change nothing and other SanadType values are ignored.
                    chbEftetah.Checked = value.Any(q => q == SanadType.Eftetahiye);
                    chbMovaghat.Checked = value.Any(q => q == SanadType.Movaghat);
                    chbCostAndBenefit.Checked = value.Any(q => q == SanadType.CostAndBenefit);
                    chbAuto.Checked = value.Any(q => q == SanadType.Automatic);
                    chbEkhtetam.Checked = value.Any(q => q == SanadType.Ekhtetamiye);
                    chbNote.Checked = value.Any(q => q == SanadType.Note);

                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so an exception can leave some boxes
                    // updated and others not.
                    WebErrorLog.Instance.StartLog(e);
                }
            }
        }

        public bool Enable
        {
            get => _enable;
            set
            {
                // The assigned value is ignored: the flag is read back from UcPane1.Expand, so
                // Enable = Enable resyncs the flag and Title2.
                _enable = UcPane1.Expand;
                if (_enable)
                {
                    UcPane1.Title2 = "";
                }
                else
                {
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after each expand or collapse, once Enable and Height already show the new state.
        /// </summary>
        public event Action OnExpandChanged;

        public void UcPane1_OnCollapse()
        {
            try
            {
                // Refreshed first so OnExpandChanged handlers read the new Enable value.
                Enable = Enable;
                if (UcPane1.Expand)
                {
                    // 98 matches the ExpandeHeight set in the constructor and the designer size.
                    Height = 98;
                }
                else
                {
                    Height = 30;
                }
                OnExpandChanged?.Invoke();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }


        #endregion

        #region Methods

        public UcSanadType()
        {
            try
            {
                // The controls are null until this runs, so translation and event wiring must
                // follow it.
                InitializeComponent();

                ControlUtilities.Transelate(this);

                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;

                // Replaces the designer's ExpandeHeight of 0 with the 98 that the collapse handler
                // also uses.
                UcPane1.ExpandeHeight = 98;
                Enable = Enable;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CashierBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.chbEftetah = new System.Windows.Forms.CheckBox();
            this.chbMovaghat = new System.Windows.Forms.CheckBox();
            this.chbCostAndBenefit = new System.Windows.Forms.CheckBox();
            this.chbEkhtetam = new System.Windows.Forms.CheckBox();
            this.chbAuto = new System.Windows.Forms.CheckBox();
            this.UcPane1 = new UcFilterPanelNew();
            this.chbNote = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // CashierBindingSource
            // 
            this.CashierBindingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
            // 
            // chbEftetah
            // 
            this.chbEftetah.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chbEftetah.AutoSize = true;
            this.chbEftetah.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbEftetah.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbEftetah.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbEftetah.Location = new System.Drawing.Point(392, 37);
            this.chbEftetah.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbEftetah.Name = "chbEftetah";
            this.chbEftetah.Size = new System.Drawing.Size(80, 24);
            this.chbEftetah.TabIndex = 30;
            this.chbEftetah.Text = "[افتتاحیه]";
            this.chbEftetah.UseVisualStyleBackColor = false;
            // 
            // chbMovaghat
            // 
            this.chbMovaghat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chbMovaghat.AutoSize = true;
            this.chbMovaghat.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbMovaghat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbMovaghat.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbMovaghat.Location = new System.Drawing.Point(241, 38);
            this.chbMovaghat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbMovaghat.Name = "chbMovaghat";
            this.chbMovaghat.Size = new System.Drawing.Size(61, 24);
            this.chbMovaghat.TabIndex = 30;
            this.chbMovaghat.Text = "[عادی]";
            this.chbMovaghat.UseVisualStyleBackColor = false;
            // 
            // chbCostAndBenefit
            // 
            this.chbCostAndBenefit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chbCostAndBenefit.AutoSize = true;
            this.chbCostAndBenefit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbCostAndBenefit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbCostAndBenefit.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbCostAndBenefit.Location = new System.Drawing.Point(28, 38);
            this.chbCostAndBenefit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbCostAndBenefit.Name = "chbCostAndBenefit";
            this.chbCostAndBenefit.Size = new System.Drawing.Size(96, 24);
            this.chbCostAndBenefit.TabIndex = 30;
            this.chbCostAndBenefit.Text = "[سود و زیانی]";
            this.chbCostAndBenefit.UseVisualStyleBackColor = false;
            // 
            // chbEkhtetam
            // 
            this.chbEkhtetam.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chbEkhtetam.AutoSize = true;
            this.chbEkhtetam.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbEkhtetam.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbEkhtetam.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbEkhtetam.Location = new System.Drawing.Point(223, 67);
            this.chbEkhtetam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbEkhtetam.Name = "chbEkhtetam";
            this.chbEkhtetam.Size = new System.Drawing.Size(79, 24);
            this.chbEkhtetam.TabIndex = 30;
            this.chbEkhtetam.Text = "[اختتامیه]";
            this.chbEkhtetam.UseVisualStyleBackColor = false;
            // 
            // chbAuto
            // 
            this.chbAuto.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chbAuto.AutoSize = true;
            this.chbAuto.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbAuto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbAuto.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbAuto.Location = new System.Drawing.Point(402, 67);
            this.chbAuto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbAuto.Name = "chbAuto";
            this.chbAuto.Size = new System.Drawing.Size(70, 24);
            this.chbAuto.TabIndex = 30;
            this.chbAuto.Text = "[اتومات]";
            this.chbAuto.UseVisualStyleBackColor = false;
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.ShowExpandIcon = true;
            this.UcPane1.Size = new System.Drawing.Size(502, 98);
            this.UcPane1.TabIndex = 31;
            this.UcPane1.Title1 = "[نوع سند]";
            this.UcPane1.Title2 = "عنوان 2";
            // 
            // chbNote
            // 
            this.chbNote.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chbNote.AutoSize = true;
            this.chbNote.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbNote.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbNote.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbNote.Location = new System.Drawing.Point(43, 67);
            this.chbNote.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbNote.Name = "chbNote";
            this.chbNote.Size = new System.Drawing.Size(81, 24);
            this.chbNote.TabIndex = 30;
            this.chbNote.Text = "[یادداشت]";
            this.chbNote.UseVisualStyleBackColor = false;
            // 
            // UcSanadType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.chbAuto);
            this.Controls.Add(this.chbEkhtetam);
            this.Controls.Add(this.chbNote);
            this.Controls.Add(this.chbCostAndBenefit);
            this.Controls.Add(this.chbMovaghat);
            this.Controls.Add(this.chbEftetah);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcSanadType";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(502, 98);
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion


    }
}
