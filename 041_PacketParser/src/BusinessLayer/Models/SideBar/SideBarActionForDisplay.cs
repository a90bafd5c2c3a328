/*
 * Wraps an EnSideBarAction fixed at construction. ActionName is its GetDisplay text translated by
 * GetTranslate on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.SideBar
{
    public class SideBarActionForDisplay
    {
        public EnSideBarAction Action { get; private set; }

        public string ActionName { get { return Utilities.GetTranslate(Utilities.GetDisplay(Action)); } }

        public SideBarActionForDisplay(EnSideBarAction action)
        {
            Action = action;
        }
    }
}
