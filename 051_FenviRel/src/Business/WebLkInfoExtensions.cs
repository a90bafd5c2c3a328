using PacketParser.Entities.Department;

namespace FenviRel.Business
{
    /// <summary>
    /// Members of the licence record (041's WebLkInfo) that the licence checks read and the record
    /// does not hold yet; a member written on WebLkInfo later takes precedence.
    /// </summary>
    public static class WebLkInfoExtensions
    {
        extension(WebLkInfo lk)
        {
            /// <summary>
            /// The date the licence's activation codes stop: DisableActivationCodeDate when the
            /// licence server set one, else ExpireDate.
            /// </summary>
            public DateTime EffectiveExpireDate => lk.DisableActivationCodeDate ?? lk.ExpireDate;
        }
    }
}
