/*
 * Contract for club pages that fill their fields, return a next page, and show without an owner
 * window.
 */
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Club
{
    public interface IClubForms
    {
        void FillFrmFields();

        IClubForms NextPage();

        bool TopLevel { get; set; }

        bool AutoScroll { get; set; }

        void Show();
    }
}
