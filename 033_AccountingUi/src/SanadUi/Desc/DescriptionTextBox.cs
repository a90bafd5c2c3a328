using System;
using System.ComponentModel;
using System.Windows.Forms;
using AccountingUi.Desc.Forms;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Desc
{
    /// <summary>
    /// A text box for a description: a double click opens the stored descriptions of its Section
    /// (None offers none) and puts the one picked into the box.
    /// </summary>
    public class DescriptionTextBox : TextBox, IHasContext
    {
        public DescriptionTextBox()
        {
            MouseDoubleClick += DescriptionTextBox_MouseDoubleClick;
        }

        public DescriptionTextBox(IContainer container) : this()
        {
            container?.Add(this);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ContextGuid { get; set; }

        public DescSection Section { get; set; } = DescSection.None;

        /// <summary>The ticket ends a description may name (the designers of the cheque filter and depot receipt set them).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Dest { get; set; }

        public TicketTargetEnum DestType { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Src { get; set; }

        public TicketTargetEnum SrcType { get; set; }

        private void DescriptionTextBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (ReadOnly || !Enabled || Section == DescSection.None || string.IsNullOrEmpty(ContextGuid)) return;
                using var frm = new frmDescMainNew(ContextGuid, Section);
                if (frm.ShowDialog(FindForm()) != DialogResult.OK) return;
                Text = frm.SelectedDescription;
                SelectionStart = Text.Length;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
