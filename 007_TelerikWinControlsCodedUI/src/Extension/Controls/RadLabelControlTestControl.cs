/*
 * Declares an empty internal class whose only member is a default constructor.
 */
namespace Telerik.WinControls.CodedUI.Extension.Controls
{
    class RadLabelControlTestControl
    {
        public RadLabelControlTestControl()
        {
        }
    }
}
