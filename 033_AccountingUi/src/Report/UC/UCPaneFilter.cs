using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Report.UC
{
    /// <summary>
    /// What the report filters in a folding pane (UCMoein, UCNumber) share: the pane, whose title
    /// line RefreshTitle writes, and Enable, which follows it (folding the pane turns the filter off).
    /// </summary>
    public abstract class UCPaneFilter : UserControl, IHasContext
    {
        internal UCPanel UcPane1;
        private string _contextGuid;
        private bool _enable = true;

        public virtual string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                UcPane1.ContextGuid = value;
            }
        }

        /// <summary>Follows the pane: folding it turns the filter off.</summary>
        public bool Enable
        {
            get => _enable;
            set
            {
                _enable = value;
                if (UcPane1.Expand != value)
                    UcPane1.Expand = value;
                RefreshTitle();
            }
        }

        /// <summary>The pane (513 wide) with its header and content; the control's size follows it.</summary>
        protected void AddPane(string header, Control content, int height)
        {
            UcPane1 = new UCPanel { Location = new Point(0, 0), Size = new Size(513, height), HeaderText = Utilities.GetTranslate(header), RightToLeft = RightToLeft.Yes };
            UcPane1.MainPanel.Controls.Add(content);
            UcPane1.OnExpandEvent += () => Enable = true;
            UcPane1.OnCollapseEvent += () => Enable = false;
            UcPane1.Resize += (s, e) => Size = UcPane1.Size;
            Controls.Add(UcPane1);
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, height);
        }

        protected abstract void RefreshTitle();
    }
}
