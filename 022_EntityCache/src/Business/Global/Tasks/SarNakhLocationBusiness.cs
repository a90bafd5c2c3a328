/*
 * SarNakhLocationBusiness is one location row (state, city, address, email, website) of a
 * SarNakhBusiness record, tied to it through SarNakhGuid and ordered by Ordinal. It can only be
 * created through GetFactoryAsync. When disposed, it raises OnDisposed, which the master handles
 * by removing it from its location list.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using Serilog;

namespace EntityCache.Business.Global.Tasks
{
    public class SarNakhLocationBusiness : Serializable<SarNakhLocationBusiness>, ISarNakhLocation, IHasContext
    {
        private bool _isDisposed;

        #region properties


        public string ContextGuid { get; set; }
        public  Guid SarNakhGuid { get; set; }
        public int Ordinal { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        /// <summary>
        /// Null parts become empty text: State "A", City null and Address "C" give "A -  - C".
        /// </summary>
        public string FullAddress => State + " - " + City + " - " + Address;

        #endregion


        private SarNakhLocationBusiness()
        {
        }

        /// <summary>
        /// A null master throws before the try block. The new item only copies the master's Guid;
        /// it joins the master's list only through AddDetailLocationListAsync. The token is not
        /// used.
        /// </summary>
        public static Task<SarNakhLocationBusiness> GetFactoryAsync(string contextGuid, SarNakhBusiness master, CancellationToken token =default)
        {
            using var _ = new JaegerMonitor();
            var item = new SarNakhLocationBusiness();
           if (master == null) throw new NullReferenceException(nameof(master));
            try
            {
                item.ContextGuid = contextGuid;
                item.SarNakhGuid = master.Guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return Task.FromResult(item);
        }

        public override void Dispose()
        {
            try
            {
                // The flag is set before OnDisposed is raised, so a handler that calls Dispose
                // again returns at once. Errors are logged, not rethrown.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                if (OnDisposed != null)
                    OnDisposed.RaiseEvent(this, new EventArgs());

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #region Events

        public event Func<object, EventArgs, Task> OnDisposed;

        #endregion
    }
}
