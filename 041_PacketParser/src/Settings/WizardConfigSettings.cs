/*
 * Records whether configuration was done and which application type was selected.
 */
using PacketParser.Entities;

namespace PacketParser.Settings
{
   public  class WizardConfigSettings
    {
        public bool IsConfig { set; get; }
        public TypeAppSelection AppType { set; get; }
    }
}
