using System;

namespace EntityCache.Services
{
	/// <summary>
	/// Body of a service's health answer (api/v1/health): the service version and when it
	/// started. BaseApiCollectionWithHealth keeps the last one read as LastHealth.
	/// </summary>
	public class ApiHealth
	{
		public string Version { get; set; }
		public DateTime? StartUpTime { get; set; }
	}
}
