/*
 * Wraps an EnRestApiAccountingType from the constructor. RestApiAccountingForDisplay returns its
 * Utilities.GetDisplay text, untranslated and recomputed on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class RestApiAccountingTypeForDisplay
    {
        public EnRestApiAccountingType RestApiAccountingType { get; set; }
        public string RestApiAccountingForDisplay => Utilities.GetDisplay(RestApiAccountingType);

        public RestApiAccountingTypeForDisplay(EnRestApiAccountingType restApiAccountingType)
        {
            RestApiAccountingType = restApiAccountingType;
        }
    }
}
