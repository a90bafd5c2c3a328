/*
 * Describes a control that pairs a Moein choice with a Tafsil choice, each kept as a Guid through
 * Get and Set methods plus a title property, and shown through a label and a picture. It also
 * carries a Document Type and a CustomerMotefareghe flag, and its three Fire methods match its
 * three events.
 */
using PacketParser.Entities;
using System;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.UC;

public interface IMoeinTafsilUserControl
{
    #region Events

    event EventHandler OnClosed;

    event Action<Guid> TafsilSelected;

    event Action<Guid> MoeinSelected;
    #endregion Events

    #region Functions

    Guid GetMoeinGuid();

    void SetMoeinGuid(Guid value);

    string MoeinTitle { get; set; }

    Guid GetTafsilGuid();

    void SetTafsilGuid(Guid value);

    string TafsilTitle { get; set; }

    string TafsilMotefaregheName { get; }

    Document Type { get; set; }

    Control LblMoein { get; }
    Control LblTafsil { get; }

    PictureBox PicMoein { get; }
    PictureBox PicTafsil { get; }

    UserControl Uc { get; }

    bool CustomerMotefareghe { get; set; }

    void FireOnClosed();

    void FireOnTafsilSelect();

    void FireOnMoeinSelect();
    #endregion Functions
}
