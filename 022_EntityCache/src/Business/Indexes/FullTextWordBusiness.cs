using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Indexes
{
    /// <summary>
    /// One word of the full-text index and its numeric Id; the product indexes store the Ids.
    /// </summary>
    public class FullTextWordBusiness : Serializable<FullTextWordBusiness>, IFullTextWord, IHasContext
    {
        public int Id { get; set; }
        public string Word { get; set; }
        public string ContextGuid { get; set; }

        public FullTextWordBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
