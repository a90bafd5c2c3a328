using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace BridaDor.DaldaRoCustomClasses
{
    /// <summary>
    /// Customer lookup that always reads with the fixed first argument 3.
    /// </summary>
    public class DaldaRoCustomers : SharedActivation.ICusDal, PacketParser.BusinessLayer.Interfaces.ICusDal, IHasContext
    {
        public static DaldaRoCustomers Instance { get; private set; } = new DaldaRoCustomers();

        public string ContextGuid { get; set; }
        public WebCus Get(Guid tafsilGuid)
        {
            return bussiness.CLSCus.LoadData(3, tafsilGuid);
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<WebCus?> global::SharedActivation.ICusDal.GetAsync(Guid tafsilGuid) => Task.FromResult<WebCus?>(Get(tafsilGuid));
    }
}
