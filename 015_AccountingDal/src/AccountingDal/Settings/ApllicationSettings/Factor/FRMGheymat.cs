/*
 * Defines a class whose only constructor accepts a context string and ignores it.
 */
using FormCustom;
using PacketParser;
using System.Windows.Forms;
using PacketParser.Entities;
using static System.Windows.Forms.Control;

namespace AccountingDal.Settings.ApllicationSettings.Factor
{
    public class FRMGheymat
    {
        public FRMGheymat(string contextGuid)
        {
        }
    }
}
