#region

using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Classes;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities.Interfaces.Accounting.TafsiliAccount;
using PacketParser.Entities.Packets.Accounting;
using PacketParser.Entities.Tables.Accounting.ChequeBook;
using PacketParser.Entities.Tables.Accounting.ChequeM;
using PacketParser.Entities.Tables.Accounting.DocumentStack;

#endregion

namespace EntityCache.Business.Accounting.Cheque
{
	public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
		IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
	{
	}
}
