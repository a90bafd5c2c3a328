namespace FormCustom.Cache
{
    /// <summary>
    /// One open context (company/fiscal year database) of the cache: the key under which
    /// EntityCache.ClsCache keeps it. A new context is made whenever another database is opened.
    /// </summary>
    public class CacheContext
    {
        public string ContextGuid { get; }

        public CacheContext(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public override string ToString() => ContextGuid;
    }
}
