using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// A post of the dashboard slider (image, link, title) shown between its start and end dates.
    /// </summary>
    public class PostBusiness : Serializable<PostBusiness>, IPost, IHasGuid, IHasContext
    {
        public PostBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public byte[] Image { get; set; }
        public string Link { get; set; }
        public DateTime Startdate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public EnTypePost Type { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        #endregion
    }
}
