/*
 * Wraps a single master data sender so it can be injected as one object.
 */
namespace EntityCache.Interfaces.Sync
{
    public class MasterSendData2ServerAggregator
    {
        public MasterSendData2ServerAggregator(IMasterSendData2Server master)
        {
            Master = master;
        }

        public IMasterSendData2Server Master { get; private set; }
    }
}
