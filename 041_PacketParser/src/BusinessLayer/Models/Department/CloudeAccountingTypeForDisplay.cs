/*
 * Wraps an EnCloudeAccountingType from the constructor. CloudeAccountingForDisplay returns its
 * Utilities.GetDisplay text, untranslated and computed afresh on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class CloudeAccountingTypeForDisplay
    {
        public EnCloudeAccountingType CloudeAccountingType { get; set; }
        public string CloudeAccountingForDisplay => Utilities.GetDisplay(CloudeAccountingType);

        public CloudeAccountingTypeForDisplay(EnCloudeAccountingType cloudeAccountingType)
        {
            CloudeAccountingType = cloudeAccountingType;
        }
    }
}
