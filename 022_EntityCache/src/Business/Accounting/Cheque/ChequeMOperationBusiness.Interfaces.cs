#region

using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;

#endregion

namespace EntityCache.Business.Accounting.Cheque
{
	public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
		IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
	{
	}
}
