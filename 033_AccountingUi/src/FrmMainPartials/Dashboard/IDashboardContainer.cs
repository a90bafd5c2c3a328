/*
 * Defines what a dashboard host must expose: a settable date range, cheque and note counts, and
 * the cards, charts, labels, panels and contact controls that the dashboard fills. Because it
 * extends IHasContext, implementers also supply that interface's members. Controls have only
 * getters, so code that uses this interface can read and fill them but cannot replace them.
 */
using System;
using System.Windows.Forms;
using AccountingUi.Assistance.UserControls;
using FormCustom.UC;
using FormCustom.UC.Dashboard;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.FrmMainPartials.Dashboard
{
    public interface IDashboardContainer : IHasContext
    {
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
    }
}
