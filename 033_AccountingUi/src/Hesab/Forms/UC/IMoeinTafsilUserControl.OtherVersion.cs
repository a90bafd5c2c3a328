/*
 * A contract for a user control that holds a Moein and a Tafsil selection, each as a Guid with a
 * title and its own label and picture. The Guids are read and written through Get and Set methods,
 * while the titles are properties. Three Fire methods sit beside the OnClosed, TafsilSelected and
 * MoeinSelected events.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.Hesab.Forms.UC
{
    public interface IMoeinTafsilUserControl
    {
        event EventHandler OnClosed;
        event Action<Guid> TafsilSelected;
        event Action<Guid> MoeinSelected;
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
    }
}
