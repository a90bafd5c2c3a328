/*
 * Pairs an activation code and its active flag with an EnLK_SpecialFacilities value.
 */
namespace PacketParser.LkService {
    public class SpecialFacilitiesActivationCode {
        public string ActivationCode { get; set; }
        public bool IsActive { get; set; }
        public PacketParser.Entities.EnLK_SpecialFacilities SpecialFacilities { get; set; }
    }
}
