/*
 * Holds one location detail (state, city, address, email, website) belonging to a master record.
 * Instances come only from GetFactoryAsync, which binds the context and the master's Guid. Dispose
 * raises OnDisposed once so the master can drop the item from its list.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tasks.SarNakh;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.SerializeClasses;
using static PacketParser.Utilities;
using PacketParser.DataBase.BaseInfoWorker;

namespace EntityCache.Business.Global.Tasks
{
    [CacheClassAttrb(typeof(ClsCache))]
    public class SarNakhLocationBusiness : Serializable<SarNakhLocationBusiness>, ISarNakhLocation, IHasContext
    {
        #region Properties

        private bool _isDisposed;
        public event Func<object, EventArgs, Task> OnDisposed;
        public string ContextGuid { get; set; }
        public Guid SarNakhGuid { get; set; }
        public int Ordinal { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        /// <summary>
        /// With State "A", City "B" and Address "C" this gives "A - B - C". A null part
        /// concatenates as empty, leaving its separators in place.
        /// </summary>
        public string FullAddress => State + " - " + City + " - " + Address;

        #endregion Properties

        #region ETC

        private SarNakhLocationBusiness()
        {

        }

        /// <summary>
        /// The instance is allocated before the null check. A null master throws
        /// NullReferenceException, while errors during the assignments are only logged.
        /// </summary>
        public static Task<SarNakhLocationBusiness> GetFactoryAsync(string contextGuid, SarNakhBusiness master, CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                SarNakhLocationBusiness res = new SarNakhLocationBusiness();

                if (master == null)
                    throw new NullReferenceException(nameof(master));
                try
                {
                    res.ContextGuid = contextGuid;
                    res.SarNakhGuid = master.Guid;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
                return Task.FromResult(res);
            }
        }

        #endregion ETC

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before the event is raised, so a handler that disposes this
                // object again returns immediately. Exceptions are logged, not thrown.
                _isDisposed = true;
                if (OnDisposed != null)
                    RaiseEvent(OnDisposed, this, new EventArgs());
                base.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
    }
}
