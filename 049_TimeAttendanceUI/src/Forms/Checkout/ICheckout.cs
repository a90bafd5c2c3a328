/*
 * Contract for checkout pages that fill themselves, return a following page, and show under an
 * owner window.
 */
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Checkout
{
    public interface ICheckout
    {
        void FillCheckout();

        ICheckout NextPage(bool fillCheckout);

        bool TopLevel { get; set; }

        bool AutoScroll { get; set; }

        void Show(IWin32Window owner);


    }
}
