/*
 * SarNakhNumbersBusiness is one number-and-title row of a SarNakhBusiness record, tied to it
 * through SarNakhGuid. It is created only through GetFactoryAsync. Disposing it raises OnDisposed,
 * which the master handles by dropping it from its numbers list.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global.Tasks
{
    public class SarNakhNumbersBusiness : Serializable<SarNakhNumbersBusiness>, ISarNakhNumbers
    {
        private bool _isDisposed;

        #region properties

        public string ContextGuid { get; set; }
        public Guid SarNakhGuid { get; set; }
        public string Number { get; set; }
        public string Title { get; set; }
        #endregion

        private SarNakhNumbersBusiness()
        {
        }

        /// <summary>
        /// A null sarNakh throws before the try block. The item takes the master's Guid but is not
        /// added to the master's list; the token and tranName are not used.
        /// </summary>
        public static Task<SarNakhNumbersBusiness> GetFactoryAsync(string contextGuid, SarNakhBusiness sarNakh, CancellationToken token =default, string tranName = "")
        {
            using var _ = new JaegerMonitor();
            var item = new SarNakhNumbersBusiness();
            if (sarNakh == null) throw new NullReferenceException(nameof(sarNakh));
            try
            {
                item.ContextGuid = contextGuid;
                item.SarNakhGuid = sarNakh.Guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return Task.FromResult(item);
        }

        /// <summary>
        /// Idempotent. The flag is set before OnDisposed is raised, so a handler that calls back
        /// into Dispose returns at once. Errors are logged through Serilog.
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
