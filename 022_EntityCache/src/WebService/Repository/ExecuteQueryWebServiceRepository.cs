/*
 * Answers execute-query requests from the web connection by running a query or a save against the
 * business layer and sending the outcome back. The handler takes the one request in the event
 * data, deserializes its JSON according to the packet type, and builds a response tagged with the
 * request's PacketReferenceId. GardeshTafsili requests are filter queries whose results are mapped
 * to compact web items. Ticket and TicketDet requests are mapped to business objects and saved,
 * and the reply echoes the posted item together with the save state. Dispose detaches the handler
 * and clears the cache reference.
 */
using EntityCache.Business;
using EntityCache.Business.Tickets;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
	public class ExecuteQueryWebServiceRepository : INpDisposable
	{
		private ClsCache Cache;

		/// <summary>
		/// Set by Dispose and read by the handler between steps, so work started before disposal
		/// stops at its next check.
		/// </summary>
		public bool IsDisposed
		{
			get; private set;
		}

		public ExecuteQueryWebServiceRepository(ClsCache cache)
		{
			this.Cache = cache;
			cache.Context.WebExecuteQuery.OnExecuteQueryRequest += WebExecuteQuery_OnExecuteQueryRequest;
		}

		private async Task WebExecuteQuery_OnExecuteQueryRequest(object sender, ConnectionEventArgs<ExecuteQueryRequestEventArgs> e)
		{
			try
			{
				var cancellationToken = e.Connection.cancellationToken;
				if (cancellationToken.IsCancellationRequested || IsDisposed)
					return;
				var source = ClsCache.GetCache(contextGuid: Cache.ContextGuid).Source;
				// Single throws when the event holds no item or more than one; the exception is
				// logged and no response is sent.
				var jsonRequest = e.ConnectionData.Single().JsonRequest;
				var packetType = e.ConnectionData.Single().Type;
				ExecuteQueryResponseEventArgs executeQueryResponseEventArgs = null;
				switch (packetType)
				{
					case PacketType.GardeshTafsili:
					{
						var filters = jsonRequest.FromJson<GardeshTafsiliFilter>();
						// Cancellation and disposal are checked again after parsing, before any
						// business-layer call.
						if (cancellationToken.IsCancellationRequested || IsDisposed)
							return;
						var gardeshTafsili = await GardeshTafsilBusiness.GetAllAsync(ContextGuid: Cache.ContextGuid, filters: filters, enSystem: EnSystem.WebService, cancellationToken: cancellationToken);
						// The queried values are mapped into compact web items, and the query's
						// status messages travel in Messages alongside the JSON result.
						var ws = await GardeshTafsilMapper.Instance.MapListAsync(contextGuid: Cache.ContextGuid, source: gardeshTafsili.value?.ToList(), destination: new List<WebGardeshTafsiliCompact>());
						executeQueryResponseEventArgs = new ExecuteQueryResponseEventArgs()
						{
							JsonResult = ws.ToStringJson(),
							Messages = new ReturnedSaveFuncInfo().AddReturnedValue(gardeshTafsili),
							PacketReferenceId = e.PacketReferenceId
						};
						break;
					}
					case PacketType.TicketDet:
					{
						var ticketDet = jsonRequest.FromJson<WebTicketDet>();
						if (cancellationToken.IsCancellationRequested || IsDisposed)
							return;
						var ticketDetBusiness = await TicketDetMapper.Instance.MapAsync(contextGuid: Cache.ContextGuid, source: ticketDet, destination: new TicketDetBusiness(Cache.ContextGuid), token: e.Connection.cancellationToken);
						var state = await ticketDetBusiness.SaveAsync(EnSystem.WebService, true, true);
						// JsonResult holds the deserialized request item serialized again, not the
						// saved business object, and the save state goes in Messages.
						executeQueryResponseEventArgs = new ExecuteQueryResponseEventArgs()
						{
							JsonResult = ticketDet.ToStringJson(),
							Messages = state,
							PacketReferenceId = e.PacketReferenceId
						};
						break;
					}
					case PacketType.Ticket:
					{
						var ticket = jsonRequest.FromJson<WebTicket>();
						if (cancellationToken.IsCancellationRequested || IsDisposed)
							return;
						var ticketBusiness = await TicketMapper.Instance.MapAsync(contextGuid: Cache.ContextGuid, source: ticket, destination: new TicketBusiness(Cache.ContextGuid), token: e.Connection.cancellationToken);
						var state = await ticketBusiness.SaveAsync(EnSystem.WebService, true);
						executeQueryResponseEventArgs = new ExecuteQueryResponseEventArgs()
						{
							JsonResult = ticket.ToStringJson(),
							Messages = state,
							PacketReferenceId = e.PacketReferenceId
						};
						break;
					}
					default:
					// Unknown packet types throw; the catch logs the error and nothing is sent
					// back.
					throw new NotSupportedException();
				}
				if (executeQueryResponseEventArgs == null)
					return;

				// The reply is sent at Urgent priority and carries the request's PacketReferenceId
				// so the other side can match it to its request.
				await Cache.SendData(lstPacket: WebExecuteQuery.GenerateQueryResponse(e: executeQueryResponseEventArgs), PriorityLevel: Priority.Urgent);
			}
			catch (Exception exp)
			{
				Log.Error(exception: exp, messageTemplate: "");
			}
		}

		#region IDisposable Support

		public void Dispose()
		{
			try
			{
				if (IsDisposed)
					return;
				// The flag is set before the handler is detached and the cache reference is
				// cleared, so a second call returns at the check above.
				IsDisposed = true;
				Cache.Context.WebExecuteQuery.OnExecuteQueryRequest -= WebExecuteQuery_OnExecuteQueryRequest;
				Cache = null;
			}
			catch (Exception exp)
			{
				Log.Error(exception: exp, messageTemplate: "");
			}
		}

		#endregion IDisposable Support
	}
}
