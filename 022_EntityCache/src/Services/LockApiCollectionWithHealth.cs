/*
 * Keeps one process-wide collection of six lock and activation API clients that share one
 * health-checked connection. The constructor creates each client with the base address and passes
 * this instance to it. It stores the clients under fixed keys, which the typed properties cast
 * back, and then starts the health loop. GetInstanceOrInitialize creates the instance on its first
 * call. Later calls update only the health URL and the policy, so the API clients keep the base
 * address they were created with.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using ClientHub.WelreTra.LockApi;
using PacketParser.Connection;
using PacketParser.Entities;

namespace EntityCache.Services
{
	public class LockApiCollectionWithHealth : BaseApiCollectionWithHealth
	{
		public static LockApiCollectionWithHealth Instance { get; private set; }
		/// <summary>
		/// The key must match one used in the constructor; a missing key throws
		/// KeyNotFoundException, and a stored object of another type throws InvalidCastException.
		/// </summary>
		public PacketParser.Connection.LowLevel.Accounting.Lock.IDemoService DemoService => (PacketParser.Connection.LowLevel.Accounting.Lock.IDemoService)Apis["DemoApi"];

		public PacketParser.Connection.LowLevel.Accounting.Lock.ICheckActivationService CheckActivationService => (PacketParser.Connection.LowLevel.Accounting.Lock.ICheckActivationService)Apis["CheckActivationApi"];

		public PacketParser.Connection.LowLevel.Accounting.Lock.IActivationCodeService ActivationCodeService => (PacketParser.Connection.LowLevel.Accounting.Lock.IActivationCodeService)Apis["ActivationCodeApi"];

		public PacketParser.Connection.LowLevel.Accounting.Lock.ILkServerService LkServerService => (PacketParser.Connection.LowLevel.Accounting.Lock.ILkServerService)Apis["LkServerApi"];
		public PacketParser.Connection.LowLevel.Accounting.Lock.ISoftwareSerialService SoftwareSerialService => (PacketParser.Connection.LowLevel.Accounting.Lock.ISoftwareSerialService)Apis["SoftwareSerialApi"];
		public PacketParser.Connection.LowLevel.Accounting.Lock.ILkEnvironmentService LkEnvironmentService => (PacketParser.Connection.LowLevel.Accounting.Lock.ILkEnvironmentService)Apis["LkEnvironmentApi"];
		/// <summary>
		/// The base constructor sets the health URL and policy and leaves the API dictionary null;
		/// the dictionary is filled here before the loop starts.
		/// </summary>
		public LockApiCollectionWithHealth(string baseAddress,string healthEndpointPath, HealthCheckPolicy policy = null):base(baseAddress,healthEndpointPath,policy)
		{
			_apis = new Dictionary<string, object>
			{
				["DemoApi"] = new DemoApi(baseAddress, this),
				["LkEnvironmentApi"] = new LkEnvironmentApi(baseAddress, this),
				["CheckActivationApi"] = new CheckActivationApi(baseAddress, this),
				["ActivationCodeApi"] = new ActivationCodeApi(baseAddress, this),
				["LkServerApi"] = new LkServerApi(baseAddress, this),
				["SoftwareSerialApi"] = new SoftwareSerialApi(baseAddress, this),
			};
			// Called with no external token, so the loop runs until Dispose.
			Start();
		}

		/// <summary>
		/// The default path is appended directly to baseAddress, so baseAddress needs a trailing
		/// slash for the health URL to be well formed.
		/// </summary>
		public static LockApiCollectionWithHealth GetInstanceOrInitialize(string baseAddress,string healthEndpointPath = "api/v1/health", HealthCheckPolicy policy = null)
		{
			if (Instance != null)
			{
				Instance.UpdateConfiguration(baseAddress,healthEndpointPath, policy);
			}
			else
			{
				Instance = new LockApiCollectionWithHealth(baseAddress, healthEndpointPath, policy);
			}
			return Instance;
		}
	}
}
