/*
 * Adapts a PackageContainer for display by copying its facility and activation code. It exposes
 * the facility's display text and an image: the check resource when an activation code is present,
 * otherwise the close resource.
 */
using FormCustom.Properties;
using PacketParser;
using PacketParser.Entities;
using PacketParser.LkService;
using System.Drawing;

namespace FormCustom.LockService.Class
{
    public class PackageContainerForDisplay
    {
        public EnLK_SpecialFacilities Facility { get; set; }
        public string FacilityForDisplay => Facility.GetDisplay();
        public string ActivationCode { get; set; }
        public Image Image
        {
            get
            {
                if (!string.IsNullOrEmpty(ActivationCode))
                {
                    return Resources.NP_CHEK;
                }
                else
                {
                    return Resources.NP_close;
                }
            }
        }

        /// <summary>
        /// The constructor does not set this, so it stays 0 until assigned.
        /// </summary>
        public short Ordinal { get; set; }

        public PackageContainerForDisplay(PackageContainer data)
        {
            Facility = data.Facility;
            ActivationCode = data.ActivationCode;
        }
    }
}
