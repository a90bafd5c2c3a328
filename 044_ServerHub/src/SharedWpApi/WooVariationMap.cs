using System;

namespace SharedWpApi
{
    /// <summary>
    /// What a variation's mapping (WooEntityType.Variation) holds in its MetaData: the accounting product and the
    /// sales unit the shop variation stands for. Written from its caller (WooPendingRequests' order import reads it
    /// with Serializable&lt;WooVariationMap&gt;.FromString).
    /// </summary>
    public class WooVariationMap
    {
        public Guid PrdGuid { get; set; }

        public Guid? VahedGuid { get; set; }
    }
}
