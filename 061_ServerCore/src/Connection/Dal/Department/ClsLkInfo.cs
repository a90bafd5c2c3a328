using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.EventArgs;

namespace Server.Core.Connection.Dal.Department
{
    /// <summary>
    /// The server's lock-info save handler, written from its caller (the hub's wiring): each lock saved
    /// through Initializer.Dal.LkInfo and answered with its result.
    /// </summary>
    public class ClsLkInfo
    {
        public static ClsLkInfo Instance { get; } = new ClsLkInfo();

        internal Task WebLkInfo_OnSaveRequest(object sender, ConnectionEventArgs<WebLkInfo> e)
            => EntityHandlers.SaveAndAnswerAsync(e, PacketType.LkInfo, (short)WebLkInfo.LkInfoActions.SaveRequest, async connection =>
            {
                var res = new List<SaveResponse>();
                foreach (var info in e.ConnectionData)
                {
                    var saved = await Server.Core.Assistance.Initializer.Dal.LkInfo.SaveAsync(info, connection.cancellationToken);
                    res.Add(new SaveResponse { HostRefrenced = info.LKSerial.ToString(), SaveResultStatus = !saved.HasError, Message = saved.ErrorMessage });
                }
                return res;
            }, WebLkInfo.GenerateSaveResponse);
    }
}
