/*
 * SarNakhNumbersBusiness is one number-and-title row linked to a SarNakhBusiness through
 * SarNakhGuid, with a context Guid. It is built only through GetFactoryAsync. Dispose raises
 * OnDisposed once, which lets the owning record drop it from its numbers list. Errors in the
 * factory and in Dispose go to WebErrorLog instead of being rethrown.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace EntityCache.Business.Global.Tasks
{
    public class SarNakhNumbersBusiness : Serializable<SarNakhNumbersBusiness>, IHasContext, ISarNakhNumbers
    {

        #region properties
        bool _isDisposed = false;
        public event Func<object, EventArgs, Task> OnDisposed;
        #endregion
        #region properties

        public string ContextGuid { get; set; }
        public Guid SarNakhGuid { get; set; }
        public string Number { get; set; }
        public string Title { get; set; }

        #endregion


        #region constructors
        private SarNakhNumbersBusiness()
        {

        }
        #endregion
        #region methods
        /// <summary>
        /// A null sarNakh throws NullReferenceException inside the monitor scope. The new item only
        /// copies the master's Guid and is not added to the master's list. The token and tranName
        /// are not used.
        /// </summary>
        public static Task<SarNakhNumbersBusiness> GetFactoryAsync(string contextGuid, SarNakhBusiness sarNakh, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using (new JaegerMonitor("GetFactoryAsync"))
            {
                var item = new SarNakhNumbersBusiness();

                if (sarNakh == null)
                {
                    throw new NullReferenceException(nameof(sarNakh));
                }

                try
                {
                    item.ContextGuid = contextGuid;
                    item.SarNakhGuid = sarNakh.Guid;


                }
                catch (Exception ex)
                {

                    WebErrorLog.Instance.StartLog(ex, "","GetFactoryAsync");
                }
                return Task.FromResult(item);
            }
        }

        /// <summary>
        /// Disposing twice does nothing the second time. The flag is set before OnDisposed is
        /// raised, so a handler that disposes this item again returns early.
        /// </summary>
        public override void Dispose()
        {

            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                if (OnDisposed != null)
                    OnDisposed.RaiseEvent(this, new EventArgs(), default);
                base.Dispose();
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex, "","Dispose");
            }
        }
        #endregion

    }
}
