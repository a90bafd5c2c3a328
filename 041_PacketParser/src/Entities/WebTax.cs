/*
 * Builds and dispatches network packets for tax records. The static Generate methods turn tax
 * lists, save results, a modified-since date or record Guids into Packets tagged PacketType.Tax
 * and a TaxActions value. On the receiving side, DataReceived switches on the packet's action and
 * awaits the matching event with the connection's cancellation token. Dispose sets IsDisposed and
 * clears every event, after which DataReceived throws. Every method wraps its work in a
 * JaegerMonitor and sends exceptions to WebErrorLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using PacketParser.EventArgs;

namespace PacketParser.Entities;

public class WebTax : ITax
{
	/// <summary>
	/// Ignored by both JSON and XML serialization, so a tax record sent in a packet never carries
	/// disposal state; DataReceived reads it to refuse work after Dispose.
	/// </summary>
	[JsonIgnore]
	[XmlIgnore]
	public bool IsDisposed { get; set; }

	/// <summary>
	/// Handlers are async delegates; DataReceived awaits them through RaiseEvent, passing the
	/// connection's cancellation token.
	/// </summary>
	public event Func<object, HesabMoeinReadEventArgs, Task> OnReadRequest;
	public event Func<object, ConnectionEventArgs<WebTax>, Task> OnReadResponse;
	public event Func<object, ConnectionEventArgs<WebTax>, Task> OnSaveRequest;
	public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
	public event Func<object, ConnectionEventArgs<WebTax>, Task> OnSync;

	public static List<Packet> GenerateSaveRequest(IEnumerable<WebTax> tax, int partitionId)
	{
		using var jm = new JaegerMonitor();
		try
		{
			// A null or empty list throws; the catch logs it and rethrows, so the caller still
			// gets the exception.
			if (tax == null || !tax.Any())
				throw new NullReferenceException();
			var packet = tax.GeneratePackets(PacketType.Tax, (short)TaxActions.SaveRequest,
				partitionId: partitionId);
			return packet;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
			throw;
		}
	}


	public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
	{
		using var jm = new JaegerMonitor();
		try
		{
			if (responses == null || responses.Count() <= 0)
				throw new NullReferenceException();
			// Each response becomes one "Guid:…/Success:…/message" entry, and the joined text
			// travels with the packets as their debug description.
			var generateDebugDescription =
				Utilities.GenerateDebugDescription(responses.Select(p =>
					$"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"));
			var packet = responses.GeneratePackets(PacketType.Tax, (short)TaxActions.SaveResponse,
				debugDescription: generateDebugDescription);
			return packet;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
			throw;
		}
	}

	public static Packet GenerateReadRequest(DateTime modified)
	{
		using var jm = new JaegerMonitor();
		try
		{
			var args = new List<string>();
			// The second argument is what DataReceived later parses from Args[1] for a
			// ReadRequest, so the order of these two Adds matters.
			args.Add(((short)5).ToString());
			args.Add(new HesabMoeinReadEventArgs { Modified = modified }.ToString());
			var packet = new Packet(PacketType.Tax, (short)TaxActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());
			return packet;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
			throw;
		}
	}

	public static List<Packet> GenerateReadResponse(IEnumerable<WebTax> tax, bool isSync, int partitionId)
	{
		using var jm = new JaegerMonitor();
		try
		{
			// Unlike GenerateSaveRequest, an empty or null list here is logged and the method
			// returns null, so callers must check for null.
			if (tax == null || !tax.Any())
				throw new NullReferenceException();
			var packet = tax.GeneratePackets(PacketType.Tax, (short)TaxActions.ReadResponse, isSynced: isSync, partitionId: partitionId);
			return packet;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
			return null;
		}
	}

	public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> taxGuids)
	{
		using var jm = new JaegerMonitor();
		try
		{
			if (taxGuids == null || !taxGuids.Any())
				throw new NullReferenceException();
			// The Guids are sent with isMultiPacket set, and as with GenerateReadResponse, empty
			// or null input yields null after logging.
			var packets = taxGuids.GeneratePackets(PacketType.Tax, (short)TaxActions.DeleteRequest,
				isMultiPacket: true);
			return packets;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
			return null;
		}
	}

	public string GetPacketActionEnumName(short action)
	{
		// The cast does not check the value; a number with no TaxActions member comes back as its
		// digits.
		return ((TaxActions)action).ToString();
	}

	public string GetPacketActionName(short action)
	{
		return ((TaxActions)action).GetDisplay();
	}

	public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
	{
		// The check comes before the monitor and the try, so this exception always reaches the
		// caller unlogged.
		if (IsDisposed)
			throw new ObjectDisposedException(GetType().Name);
		using var jm = new JaegerMonitor();
		try
		{
			// Actions with no case here, such as DeleteRequest, are ignored without logging.
			switch ((TaxActions)pack.PacketActions)
			{
				case TaxActions.SaveRequest:
					// With no subscriber the method returns before building any event args.
					if (OnSaveRequest == null) return;
					var connectionEventArgs = new ConnectionEventArgs<WebTax>(pack, ConnectionUniqueId, connection);
					await OnSaveRequest.RaiseEvent(this, connectionEventArgs, connection.cancellationToken)
						.ConfigureAwait(false);
					break;
				case TaxActions.SaveResponse:
					if (OnSaveResponse == null) return;
					var saveResponse = new SaveResponseEventArgs(pack, ConnectionUniqueId, connection);
					await OnSaveResponse.RaiseEvent(this, saveResponse, connection.cancellationToken)
						.ConfigureAwait(false);
					break;
				case TaxActions.ReadRequest:
					if (OnReadRequest == null) return;
					// The request body is parsed from the second packet argument. The connection
					// details are then attached, because they are not part of the serialized data.
					var readRequestEvent = Json.FromJson<HesabMoeinReadEventArgs>(pack.Args[1]);
					readRequestEvent.ConnectionUniqueId = ConnectionUniqueId;
					readRequestEvent.Connection = connection;
					await OnReadRequest.RaiseEvent(this, readRequestEvent, connection.cancellationToken).ConfigureAwait(false);
					break;
				case TaxActions.ReadResponse:
					// Read responses not flagged as synced go to OnReadResponse. Synced ones go to
					// OnSync first and fall back to OnReadResponse
					// only when OnSync has no subscriber.
					if (OnReadResponse == null && OnSync == null) return;
					var readResponse = new ConnectionEventArgs<WebTax>(pack, ConnectionUniqueId, connection);
					if (pack.IsSynced)
					{
						if (OnSync != null)
							await OnSync.RaiseEvent(this, readResponse, connection.cancellationToken).ConfigureAwait(false);
						else if (OnReadResponse != null)
							await OnReadResponse.RaiseEvent(this, readResponse, connection.cancellationToken).ConfigureAwait(false);
					}
					else if (OnReadResponse != null)
					{
						await OnReadResponse.RaiseEvent(this, readResponse, connection.cancellationToken).ConfigureAwait(false);
					}

					break;
			}
		}
		catch (OperationCanceledException)
		{
			// Cancellation passes through to the caller. Any other exception, including one from a
			// handler, is logged and swallowed.
			throw;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
		}
	}

	public void Dispose()
	{
		try
		{
			// A second call returns at once. The flag is set before the events are cleared, so a
			// packet arriving meanwhile is rejected rather than raised to half-cleared events.
			if (IsDisposed)
				return;
			IsDisposed = true;
			if (OnReadRequest != null)
				OnReadRequest = null;
			if (OnReadResponse != null)
				OnReadResponse = null;
			if (OnSaveRequest != null)
				OnSaveRequest = null;
			if (OnSaveResponse != null)
				OnSaveResponse = null;
			if (OnSync != null)
				OnSync = null;
		}
		catch (Exception exception)
		{
			WebErrorLog.Instance.StartLog(exception);
		}
	}

	#region Fields

	public Guid Guid { get; set; }

	public string Name { get; set; }

	public string Slug { get; set; }

	public DateTime Modified { get; set; }

	public bool Status { get; set; }

	public ServerStatusForClient ServerStatus { get; set; }

	public DateTime? DeliveryDate { get; set; }

	public int DeliveryId { get; set; }

	public string DeliveryMessage { get; set; }

	public string DeliveryShortMessage { get; set; }

	public string HostRefrenced { get; set; }

	public List<WebTaxDetail> DetailList { get; set; }

	#endregion
}

public class WebTaxDetail : ITaxDetail
{
	#region Fields

	public Guid Guid { get; set; }

	public Guid MasterGuid { get; set; }

	public decimal ProductTaxPercent { get; set; }

	public decimal FeeTaxPercent { get; set; }

	public decimal ProfitTaxPercent { get; set; }

	public short Ordinal { get; set; }

	public string Description { get; set; }

	#endregion
}
