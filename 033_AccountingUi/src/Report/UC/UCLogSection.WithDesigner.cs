/*
 * Builds a folding log-section filter: InitializeComponent lays out a label and a fixed list of
 * section names, the constructor moves that row into UcPane1's main panel, and LSection turns the
 * chosen name into the numeric code a report asks for. Enable is not a stored switch but a copy of
 * the pane's expanded state, so the combo-change, expand and collapse handlers each run Enable =
 * Enable to resync it and rewrite the header's second text. The control's own Size follows the
 * pane's, and ContextGuid is passed down to the pane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public class UCLogSection : UserControl, IHasContext
    {
        private System.ComponentModel.Container components;
        internal UCPanel UcPane1;
        internal System.Windows.Forms.Panel PanelLogSection;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.ComboBox CMBLogSection;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                // In finally so the control is still torn down when disposing the component
                // container throws.
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PanelLogSection = new System.Windows.Forms.Panel();
            this.Label1 = new System.Windows.Forms.Label();
            this.CMBLogSection = new System.Windows.Forms.ComboBox();
            this.UcPane1 = new UCPanel();
            this.PanelLogSection.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelLogSection
            // 
            this.PanelLogSection.BackColor = System.Drawing.Color.Transparent;
            this.PanelLogSection.Controls.Add(this.Label1);
            this.PanelLogSection.Controls.Add(this.CMBLogSection);
            this.PanelLogSection.Location = new System.Drawing.Point(3, 35);
            this.PanelLogSection.Name = "PanelLogSection";
            this.PanelLogSection.Size = new System.Drawing.Size(507, 27);
            this.PanelLogSection.TabIndex = 1;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(433, 6);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(55, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "نـام بخـش :";
            // 
            // CMBLogSection
            // 
            this.CMBLogSection.DisplayMember = "id";
            this.CMBLogSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBLogSection.FormattingEnabled = true;
            this.CMBLogSection.Items.AddRange(new object[] {
            "فاکتور خرید",
            "فاکتور فروش",
            "فاکتور برگشت از خرید",
            "فاکتور برگشت از فروش",
            "سند دریافت",
            "سند پرداخت",
            "سند حسابداری",
            "چک دریافتنی",
            "اشخاص"});
            this.CMBLogSection.Location = new System.Drawing.Point(224, 3);
            this.CMBLogSection.Name = "CMBLogSection";
            this.CMBLogSection.Size = new System.Drawing.Size(203, 21);
            this.CMBLogSection.TabIndex = 0;
            this.CMBLogSection.ValueMember = "id";
            this.CMBLogSection.SelectedIndexChanged += new System.EventHandler(this.CMBUser_SelectedIndexChanged);
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "بخش لاگ گیری";
            this.UcPane1.HeaderText2 = "غیر فعال";
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 62);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.Resize += new System.EventHandler(this.UcPane1_Resize);
            this.UcPane1.OnExpandEvent += new System.Action(this.UcPane1_OnCollapse);
            this.UcPane1.OnCollapseEvent += new System.Action(this.UcPane1_OnCollapse);
            // 
            // UCLogSection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelLogSection);
            this.Controls.Add(this.UcPane1);
            this.Name = "UCLogSection";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 64);
            this.PanelLogSection.ResumeLayout(false);
            this.PanelLogSection.PerformLayout();
            this.ResumeLayout(false);

        }

        public UCLogSection()
        {
            InitializeComponent();
            // A control has one parent, so this takes PanelLogSection out of the user control's
            // own Controls, where InitializeComponent put it, and hosts it inside the pane
            // instead.
            this.UcPane1.MainPanel.Controls.Add(this.PanelLogSection);
            // Its designer location (3, 35) was relative to the user control; inside the pane's
            // main panel it moves to the top.
            this.PanelLogSection.Top = 0;
            // Enable ignores the assigned value and takes UcPane1.Expand, so this self-assignment
            // just refreshes the header.
            Enable = Enable;
        }

        private bool _Enable;
        private string _LogSection;
        /// <summary>
        /// The getter maps the selected section name to its numeric log code as a string, for
        /// example "فاکتور فروش" to "3".
        /// </summary>
        public string LSection
        {
            get
            {
                // The match is on the exact visible item text, so renaming an item in the designer
                // list breaks its mapping.
                switch (CMBLogSection.Text ?? "")
                {
                    case "سند دریافت":
                        {
                            _LogSection = "1";
                            break;
                        }

                    case "سند پرداخت":
                        {
                            _LogSection = "2";
                            break;
                        }

                    case "فاکتور خرید":
                        {
                            _LogSection = "4";
                            break;
                        }

                    case "فاکتور فروش":
                        {
                            _LogSection = "3";
                            break;
                        }

                    case "فاکتور برگشت از خرید":
                        {
                            _LogSection = "7";
                            break;
                        }

                    case "فاکتور برگشت از فروش":
                        {
                            _LogSection = "8";
                            break;
                        }

                    case "سند حسابداری":
                        {
                            _LogSection = "50";
                            break;
                        }

                    case "چک دریافتنی":
                        {
                            _LogSection = "60";
                            break;
                        }

                    case "اشخاص":
                        {
                            _LogSection = "200";
                            break;
                        }
                }

                // A collapsed pane always yields "0", whatever is selected.
                if (!Enable)
                {
                    _LogSection = "0";
                }

                // When the text matches no case and the pane is expanded, the value left by the
                // setter or an earlier get is returned, or null if neither has run.
                return _LogSection;
            }

            set
            {
                // Only reached by the getter for unmatched text while enabled; a matched or
                // disabled read overwrites it.
                _LogSection = value;
            }
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }

            set
            {
                // Enable mirrors the pane's expanded state and rebuilds the header from the combo
                // text.
                _Enable = UcPane1.Expand;
                // Expanded, the header names the selected item in quotes after the word for
                // section; collapsed, it shows the fixed inactive text whatever is selected.
                if (_Enable)
                {
                    try
                    {
                        UcPane1.HeaderText2 = "بخش '" + CMBLogSection.Text + "'";
                    }
                    catch (Exception)
                    {
                        UcPane1.HeaderText2 = "بخش '" + CMBLogSection.Text + "'";
                    }
                }
                else
                {
                    UcPane1.HeaderText2 = "غیر فعال";
                }
            }
        }

        /// <summary>
        /// Re-syncs Enable and the header after the pane collapses.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            // InitializeComponent hooks this to both OnExpandEvent and OnCollapseEvent, so it also
            // runs on expand and picks up the new Expand value either way.
            Enable = Enable;
        }

        public void UcPane1_Resize(object sender, EventArgs e)
        {
            // The host grows and shrinks with the pane, so its bounds never cut off or pad the
            // pane.
            Size = UcPane1.Size;
        }

        public void CMBUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new selection changes the combo text the header shows, so the header is rebuilt.
            Enable = Enable;
        }

        public void UCUser_Load(object sender, EventArgs e)
        {
            // Runs first so the header matches the pane state; if the next line changes the index,
            // SelectedIndexChanged refreshes it again with the new text.
            Enable = Enable;
            Size = UcPane1.Size;
            // Index 1 makes the second item, the sales invoice, the default section.
            CMBLogSection.SelectedIndex = 1;
        }

        private string _contextGuid;
        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }

            set
            {
                _contextGuid = value;
                UcPane1.ContextGuid = ContextGuid;
            }
        }
    }
}
