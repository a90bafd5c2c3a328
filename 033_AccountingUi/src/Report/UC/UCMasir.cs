/*
 * Builds a collapsible route filter: a UcArea tree is moved into the body of a UCPanel header, and
 * this control exposes the area selection and context to its host. The ContextGuid setter is what
 * hands the context and the application font to the tree. As in the tax filter, Enable ignores its
 * argument and follows the panel's Expand state, refreshing the header on expand and collapse.
 * GetFullAreaNameAsync resolves the selected area's full name through the area cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Visit_Tour;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated]
    public class UCMasir : UserControl, IHasContext
    {
        private bool _enable;
        private string _contextGuid;

        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }

            // Besides the context, this setter is where the tree receives APPSettings.Font, which
            // the designer does not set.
            set
            {
                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
                this.ucArea1.Font = APPSettings.Font;
                this.ucArea1.SetContextGuid(ContextGuid);
            }
        }

        public bool Enable
        {
            get
            {
                return _enable;
            }

            set
            {
                // The enabled state comes from Expand; the assigned value is discarded.
                _enable = UcHesabSelect1.Expand;
                if (_enable)
                {
                    // The whole concatenated string, area name included, is passed to GetTranslate
                    // as one key.
                    UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مسیر " + ucArea1.CurrentArea);
                }
                else
                {
                    UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        public Guid SelectedAreaGuid
        {
            get { return this.ucArea1.CurrentAreaGuid; }
        }

        /// <summary>
        /// Multi-selection list, used when HasCheckBox puts the tree in checkbox mode;
        /// SelectedAreaGuid gives the single current area.
        /// </summary>
        public List<Guid> SelectedAreaGuidList
        {
            get { return this.ucArea1.SelectedGuids; }
        }

        public bool HasCheckBox
        {
            get { return this.ucArea1.IsCheckBoxTree; }
            set { this.ucArea1.IsCheckBoxTree = value; }
        }

        /// <summary>
        /// Returns "" when no area is selected, when the cache lookup finds nothing, or when the
        /// lookup throws. Exceptions are logged and not rethrown, so callers only ever see an empty
        /// name.
        /// </summary>
        public async Task<string> GetFullAreaNameAsync()
        {
            string name = "";
            try
            {
                if (this.SelectedAreaGuid == Guid.Empty)
                {
                    return name;
                }

                EntityCache.Business.VisitorAreaBusiness area =
                    await EntityCache.Business.VisitorAreaBusiness.GetAsync(ContextGuid, SelectedAreaGuid);
                if (area is null)
                {
                    return name;
                }

                name = area.FullArea;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return name;
        }

        public UCMasir()
        {
            // This call is required by the designer.
            InitializeComponent();
            // Add any initialization after the InitializeComponent() call.
            UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
            // The panel is moved into the header's body, and Top = 0 places it at the top of that
            // body instead of at its designer offset of 32.
            PanelDescriptionMai.Top = 0;
        }

        /// <summary>
        /// Keeps this control the same size as the header panel, so collapsing it shrinks the space
        /// the host reserves.
        /// </summary>
        public void UcHesabSelect1_Resized(object sender, EventArgs e)
        {
            this.Size = UcHesabSelect1.Size;
        }

        /// <summary>
        /// Handles both expand and collapse, re-reading Expand and redrawing the header text.
        /// </summary>
        private void UcHesabSelect1_OnCollapseEvent()
        {
            Enable = Enable;
        }

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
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
        private System.ComponentModel.Container components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UCMasir));
            PanelDescriptionMai = new Panel();
            ucArea1 = new AccountingUi.Visit_Tour.UcArea();
            UcHesabSelect1 = new UCPanel();
            PanelDescriptionMai.SuspendLayout();
            SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            PanelDescriptionMai.BackColor = System.Drawing.Color.Transparent;
            PanelDescriptionMai.Controls.Add(ucArea1);
            PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new System.Drawing.Size(513, 83);
            PanelDescriptionMai.TabIndex = 3;
            // 
            // ucArea1
            // 
            ucArea1.CurrentAreaGuid = new Guid("00000000-0000-0000-0000-000000000000");
            ucArea1.Dock = DockStyle.Fill;
            ucArea1.IsCheckBoxTree = false;
            ucArea1.Location = new System.Drawing.Point(0, 0);
            ucArea1.Margin = new Padding(4, 5, 4, 5);
            ucArea1.Name = "ucArea1";
            ucArea1.SelectedGuids = (List<Guid>)resources.GetObject("ucArea1.SelectedGuids");
            ucArea1.Size = new System.Drawing.Size(513, 83);
            ucArea1.TabIndex = 7;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.ContextGuid = null;
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "[مسیر]";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.IsShowPic = true;
            UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new System.Drawing.Size(513, 117);
            UcHesabSelect1.TabIndex = 2;
            UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            UcHesabSelect1.OnExpandEvent += UcHesabSelect1_OnCollapseEvent;
            UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnCollapseEvent;
            UcHesabSelect1.Resize += UcHesabSelect1_Resized;
            // 
            // UCMasir
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCMasir";
            RightToLeft = RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 115);
            PanelDescriptionMai.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal UCPanel UcHesabSelect1;
        internal Panel PanelDescriptionMai;
        private Visit_Tour.UcArea ucArea1;
    }
}
