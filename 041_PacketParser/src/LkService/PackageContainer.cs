/*
 * Pairs an EnLK_SpecialFacilities value with an activation code and an active flag.
 * FacilityForDisplay is derived from Facility on every read through Utilities.GetDisplay. It is
 * ignored by both Newtonsoft and System.Text.Json, so only the three stored properties are
 * serialized.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PacketParser.LkService
{
    public class PackageContainer
    {
        public EnLK_SpecialFacilities Facility { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string FacilityForDisplay { get { return Utilities.GetDisplay(Facility); } }
        public string ActivationCode { get; set; }
        public bool IsActive { get; set; }

        public PackageContainer(
            EnLK_SpecialFacilities facility,
            bool isActive = false,
            string activationCode = "")
        {
            Facility = facility;
            IsActive = isActive;
            ActivationCode = activationCode;
        }

        /// <summary>
        /// Lets serializers create an instance and then set its properties. ActivationCode stays
        /// null here, not the "" default of the other constructor.
        /// </summary>
        public PackageContainer()
        {
        }
    }
}
