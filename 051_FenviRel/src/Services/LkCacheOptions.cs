namespace FenviRel.Services
{
    /// <summary>
    /// The "LkCache" settings: how long a licence client may stay silent before its seat is
    /// freed, and how often the cache is swept.
    /// </summary>
    public class LkCacheOptions
    {
        public int ClientTimeoutMinutes { get; set; } = 10;
        public int CleanupIntervalSeconds { get; set; } = 60;
    }
}
