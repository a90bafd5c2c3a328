/*
 * Declares what a dashboard host must expose: two dates, cheque and note counts, a bank card
 * height, and the cards, lists, labels, panel and picture box that the dashboard fills. It extends
 * IHasContext, so an implementer also supplies that context. Only the two dates and the two counts
 * are settable, while the height and every control are read-only.
 */
using FormCustom.UC;
using FormCustom.UC.Dashboard;
using PacketParser.Entities.Interfaces;
using System;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials.Dashboard;

public interface IDashboardContainer : IHasContext
{
    #region Controls

    DateTime Date1 { get; set; }

    DateTime Date2 { get; set; }

    int ChequeCount { get; set; }

    int NoteCount { get; set; }

    int BankCardHeight { get; }

    UserControl Uc { get; }

    UcCard UcBankCard { get; }

    UcCard UcSandoghCard { get; }

    UcChequeCard UcChequeMCard { get; }

    UcChequeCard UcChequeShCard { get; }

    UcLkExpire UcLkExpire { get; }

    UcOrderChart UcOrderChart { get; }

    UcNoteList UcNoteList { get; }

    UcCustomerSummary UcCustomerSummary { get; }

    Label LblChequeHeader { get; }

    Label LblNoteHeader { get; }

    FlowLayoutPanel ChequeContainerPanel { get; }

    Label TxtPushNotification { get; }

    PictureBox PicContactUs { get; }

    UcContactUs UcContactUs { get; }

    #endregion Controls
}
