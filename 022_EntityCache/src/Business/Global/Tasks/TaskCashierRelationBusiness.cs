using System;
using System.Threading;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities.Interfaces.Global.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;


namespace EntityCache.Business.Global.Tasks
{
	/// <summary>
	/// وظیفه و کاربری
	/// </summary>
	public class TaskCashierRelationBusiness : Serializable<TaskCashierRelationBusiness>, ITaskCashierRelation, PacketParser.Entities.Interfaces.IHasContext
	{
		/// <summary>
		/// Per instance and not used by the members of this class.
		/// </summary>
		private SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Gets or sets the ContextGuid value.
		/// </summary>
		public string ContextGuid { get; set; }

		/// <summary>
		/// GUID تفکیک
		/// </summary>
		public Guid CashierGuid { get; set; }

		/// <summary>
		/// شناسه وظیفه
		/// </summary>
		public Guid TaskGuid { get; set; }

		/// <summary>
		/// نوع
		/// </summary>
		public short Type { get; set; }

		/// <summary>
		/// contextGuid selects the cache whose repositories this object reads and writes.
		/// </summary>
		public TaskCashierRelationBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}

	} //End of class TaskCashierRelationBusiness

} //End of namespace EntityCache.Business.Global.Tasks
