/*
 * Keeps one process-wide collection of five SMS API clients that share the base class's
 * health-checked connection. The constructor registers each client under a fixed key, passes this
 * instance to it, and starts the health loop. Later calls to GetInstanceOrInitialize change only
 * the health URL and the policy, never the clients. GetBaseAddress builds the base address that
 * the clients and the health URL are formed from.
 */
using ClientHub.WelreTra.LockApi;
using ClientHub.PayamakApi;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Connection.LowLevel.Payamak;
using System.Collections.Generic;

namespace EntityCache.Services
{
	public class PayamakApiCollectionWithHealth : BaseApiCollectionWithHealth
  {
		public static PayamakApiCollectionWithHealth Instance { get; private set; }

		/// <summary>
		/// Each typed property reads its client from _apis by a key set in the constructor, and a
		/// missing or mistyped entry throws.
		/// </summary>
		public ISmsNetAccountService NetAccountService => (ISmsNetAccountService)this._apis["NetAccountApi"];

		public ISmsNotificationService NotificationService => (ISmsNotificationService)this._apis["NotificationApi"];

		public ISmsOutboxService OutboxService => (ISmsOutboxService)this._apis["OutboxApi"];

		public ISmsSentService SentService => (ISmsSentService)this._apis["SentApi"];

		public ISmsTemplateService TemplateService => (ISmsTemplateService)this._apis["TemplateApi"];

		public PayamakApiCollectionWithHealth(string baseAddress, string healthEndpointPath, HealthCheckPolicy policy = null) : base(baseAddress, healthEndpointPath, policy)
    {
      this._apis = new Dictionary<string, object>()
      {
        ["NetAccountApi"] = new SmsNetAccountApi(baseAddress, this),
        ["NotificationApi"] = new SmsNotificationApi(baseAddress, this),
        ["OutboxApi"] = new SmsOutboxApi(baseAddress, this),
        ["SentApi"] = new SmsSentApi(baseAddress, this),
        ["TemplateApi"] = new SmsTemplateApi(baseAddress, this)
      };
      // Starts the base health loop with no external token; it runs until Dispose.
      this.Start();
    }

    /// <summary>
    /// The first call creates the instance; a later call with a different baseAddress only points
    /// the health check at it, and the existing clients are not rebuilt.
    /// </summary>
    public static PayamakApiCollectionWithHealth GetInstanceOrInitialize(
      string baseAddress,
      string healthEndpointPath = "api/v1/health",
      HealthCheckPolicy policy = null)
    {
      if (PayamakApiCollectionWithHealth.Instance != null)
        PayamakApiCollectionWithHealth.Instance.UpdateConfiguration(baseAddress, healthEndpointPath, policy);
      else
        PayamakApiCollectionWithHealth.Instance = new PayamakApiCollectionWithHealth(baseAddress, healthEndpointPath, policy);
      return PayamakApiCollectionWithHealth.Instance;
    }

    public static string GetBaseAddress(string ip, int port) => $"http://{ip}:{port}/";
  }
}
