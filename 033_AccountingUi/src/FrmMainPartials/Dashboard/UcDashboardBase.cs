/*
 * Builds a dashboard as a three-by-three grid. The top row has a fixed height and the two rows
 * below split the rest evenly. The constructor creates every child control once, so the class can
 * hand each one out through read-only properties for other code to fill. When withSummary is
 * false, the licence and customer-summary controls are never created, their properties return
 * null, and empty panels hold their cells so the grid keeps its shape. Date1 and Date2 start as a
 * one-month range beginning today. A contact icon and a hidden contact panel float above the grid,
 * and a notification strip runs along the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Assistance.UserControls;
using FormCustom.UC.Dashboard;

namespace AccountingUi.FrmMainPartials.Dashboard
{
    /// <summary>
    /// The main window's dashboard, laid out for one screen size (UcDashboardVga, UcDashboardHd,
    /// UcDashboardFullHd give the sizes): the banks' and cash boxes' cards, the cheques due, the
    /// sales by day, the notes, the cheques' list, the customers' summary and the licence's expiry,
    /// which DashboardManager fills and refreshes.
    /// </summary>
    public abstract class UcDashboardBase : UserControl, IDashboardContainer
    {
        private readonly UcCard _bankCard = new UcCard { IsBank = true, Dock = DockStyle.Fill };
        private readonly UcCard _sandoghCard = new UcCard { Dock = DockStyle.Fill };
        private readonly UcChequeCard _chequeMCard = new UcChequeCard { IsReceived = true, Dock = DockStyle.Fill };
        private readonly UcChequeCard _chequeShCard = new UcChequeCard { IsReceived = false, Dock = DockStyle.Fill };
        private readonly UcOrderChart _orderChart = new UcOrderChart { Dock = DockStyle.Fill };
        private readonly UcNoteList _noteList = new UcNoteList { Dock = DockStyle.Fill };
        /// <summary>
        /// Stays null unless the constructor gets withSummary true, so any code reading UcLkExpire
        /// must handle null.
        /// </summary>
        private readonly UcLkExpire _lkExpire;
        /// <summary>
        /// Stays null under the same condition as _lkExpire.
        /// </summary>
        private readonly UcCustomerSummary _customerSummary;
        private readonly Label _lblChequeHeader = Header("چک ها");
        private readonly Label _lblNoteHeader = Header("یادداشت ها");
        /// <summary>
        /// Lists items top to bottom in one column and scrolls instead of wrapping, so any number
        /// of items fits the cell.
        /// </summary>
        private readonly FlowLayoutPanel _chequeContainer = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private readonly Label _txtPushNotification = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleRight };
        private readonly PictureBox _picContactUs = new PictureBox { Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom, Cursor = Cursors.Hand };
        private readonly UcContactUs _ucContactUs = new UcContactUs { Visible = false };

        /// <param name="cardHeight">The height of the banks' and cash boxes' cards.</param>
        /// <param name="withSummary">Whether the customers' summary and the licence's card have room.</param>
        protected UcDashboardBase(int cardHeight, bool withSummary)
        {
            BankCardHeight = cardHeight;
            // RightToLeft is an ambient property, so the grid and every child created here inherit
            // it unless they set their own.
            RightToLeft = RightToLeft.Yes;
            if (withSummary)
            {
                _lkExpire = new UcLkExpire { Dock = DockStyle.Fill };
                _customerSummary = new UcCustomerSummary { Dock = DockStyle.Fill };
            }
            var today = DateTime.Today;
            Date1 = today;
            // For example, on 10 March this gives 9 April 23:59:59, the last second before the
            // same day next month. On 31 January, AddMonths clamps to 28 February, so the range
            // ends at 27 February 23:59:59 in a non-leap year.
            Date2 = today.AddMonths(1).AddSeconds(-1);

            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3 };
            for (var i = 0; i < 3; i++)
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            // Cards get exactly cardHeight pixels, and the two 50 percent rows share whatever
            // height remains.
            grid.RowStyles.Add(new RowStyle(SizeType.Absolute, cardHeight));
            grid.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            grid.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            grid.Controls.Add(_bankCard, 0, 0);
            grid.Controls.Add(_sandoghCard, 1, 0);
            // The cast lets ?? pick between two types. The empty Panel keeps cell (2,0) occupied
            // when there is no licence card.
            grid.Controls.Add((Control)_lkExpire ?? new Panel(), 2, 0);
            grid.Controls.Add(_chequeMCard, 0, 1);
            grid.Controls.Add(_chequeShCard, 1, 1);
            grid.Controls.Add(_orderChart, 2, 1);
            grid.Controls.Add(Titled(_lblChequeHeader, _chequeContainer), 0, 2);
            grid.Controls.Add(Titled(_lblNoteHeader, _noteList), 1, 2);
            // Same fallback as cell (2,0), for the customer summary.
            grid.Controls.Add((Control)_customerSummary ?? new Panel(), 2, 2);
            _picContactUs.Location = new Point(4, 4);
            _ucContactUs.Location = new Point(40, 4);
            Controls.Add(_ucContactUs);
            Controls.Add(_picContactUs);
            // WinForms docks controls from the back of the z-order forward, and Add puts each new
            // control at the back. The bottom strip, added last, therefore claims its 24 pixels
            // first, and the Fill grid takes the rest. Reversing these two Adds would let the grid
            // cover the strip.
            Controls.Add(grid);
            Controls.Add(_txtPushNotification);
            // Puts the icon in front of the contact panel and the grid, so it stays clickable when
            // the panel is shown.
            _picContactUs.BringToFront();
        }

        /// <summary>
        /// Translates the text and docks the label to the top of whatever holds it.
        /// </summary>
        private static Label Header(string text) => new Label
        {
            Text = PacketParser.Utilities.GetTranslate(text), Dock = DockStyle.Top, Height = 24,
            Cursor = Cursors.Hand, ForeColor = Color.DimGray, TextAlign = ContentAlignment.MiddleRight
        };

        private static Control Titled(Label header, Control body)
        {
            // The body is added before the header, so the header sits at the back and docks to the
            // top first, and the body fills the space below it.
            var panel = new Panel { Dock = DockStyle.Fill };
            panel.Controls.Add(body);
            panel.Controls.Add(header);
            return panel;
        }

        public string ContextGuid { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public int ChequeCount { get; set; } = 10;
        public int NoteCount { get; set; } = 10;
        /// <summary>
        /// Fixed at construction, from the value each subclass passes.
        /// </summary>
        public int BankCardHeight { get; }
        public UserControl Uc => this;
        public UcCard UcBankCard => _bankCard;
        public UcCard UcSandoghCard => _sandoghCard;
        public UcChequeCard UcChequeMCard => _chequeMCard;
        public UcChequeCard UcChequeShCard => _chequeShCard;
        public UcLkExpire UcLkExpire => _lkExpire;
        public UcOrderChart UcOrderChart => _orderChart;
        public UcNoteList UcNoteList => _noteList;
        public UcCustomerSummary UcCustomerSummary => _customerSummary;
        public Label LblChequeHeader => _lblChequeHeader;
        public Label LblNoteHeader => _lblNoteHeader;
        public FlowLayoutPanel ChequeContainerPanel => _chequeContainer;
        public Label TxtPushNotification => _txtPushNotification;
        public PictureBox PicContactUs => _picContactUs;
        public UcContactUs UcContactUs => _ucContactUs;
    }

    /// <summary>The dashboard for screens below 1280 pixels wide: small cards, no summary.</summary>
    public class UcDashboardVga : UcDashboardBase
    {
        /// <summary>
        /// Passing false leaves cells (2,0) and (2,2) as empty panels.
        /// </summary>
        public UcDashboardVga() : base(110, false) { }
    }

    /// <summary>The dashboard for screens from 1280 to 1919 pixels wide.</summary>
    public class UcDashboardHd : UcDashboardBase
    {
        public UcDashboardHd() : base(150, true) { }
    }

    /// <summary>The dashboard for screens 1920 pixels wide or more.</summary>
    public class UcDashboardFullHd : UcDashboardBase
    {
        /// <summary>
        /// The largest top row, at 200 pixels, against 150 for Hd and 110 for Vga.
        /// </summary>
        public UcDashboardFullHd() : base(200, true) { }
    }
}
