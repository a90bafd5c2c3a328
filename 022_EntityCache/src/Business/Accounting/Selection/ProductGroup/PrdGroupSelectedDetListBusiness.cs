/*
 * Represents one product-group row in a selection list, bound to a context through ContextGuid.
 * SetGroupGuid stores the group Guid and loads the PrdGroupBusiness from that context. GroupName
 * and GroupCode then read from that loaded group. IsChecked sends its change notification to the
 * UI thread through UiInvokerHolder, so bound views are notified there.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.Entities.Interfaces.Accounting.Selection;
using Serilog;

namespace EntityCache.Business.Accounting.Selection.ProductGroup
{
    public class PrdGroupSelectedDetListBusiness : IPrdGroupSelectedDetList, PacketParser.Entities.Interfaces.IHasContext
    {
        #region Constructor
        public PrdGroupSelectedDetListBusiness(string contextGuid)
        {
            #region Implementation of IHasContext

            // Set ContextGuid before calling SetGroupGuid, because the group lookup uses it to
            // choose the cache.
            ContextGuid = contextGuid;
            

            #endregion
        }
        #endregion

        #region Implementation of IHasGuid

        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasMasterGuid

        public Guid MasterGuid { get; set; }

        #endregion

        #region Implementation of IPrdGroupSelectedDetList

        public PrdGroupBusiness Group { get; private set; }
        private Guid _groupGuid;
        public Guid GetGroupGuid()
        {
            return _groupGuid;
        }
        /// <summary>
        /// Await this before reading GroupName or GroupCode. The private Guid changes immediately,
        /// but Group is replaced only when the lookup completes. If the lookup throws, the new Guid
        /// stays and the old Group remains.
        /// </summary>
        public async Task SetGroupGuid(Guid value, CancellationToken token = default(CancellationToken))
        {
            _groupGuid = value;
            Group = await PrdGroupBusiness.GetAsync(ContextGuid, value, token);
        }

        public string Description { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // The outer null check avoids scheduling a callback when there are no subscribers.
                // The inner ?.Invoke covers handlers that are removed before the queued callback
                // runs. Exceptions raised by handlers are logged inside the callback and swallowed
                // there.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this,
                                    new PropertyChangedEventArgs(nameof(IsChecked)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(IsChecked));
            }
        }
        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }

        #endregion

        #region Implementation of IHasStatus

        public bool Status { get; set; }

        #endregion

        #region Implementation of IPrdGroupSelectedDetList

        public string GroupName => Group?.Name;
        /// <summary>
        /// While no Group is loaded, GroupCode falls back to 0 and GroupName to null.
        /// </summary>
        public long GroupCode => Group?.Code ?? 0;

        #endregion

        #region Implementation of IHasContext

        public string ContextGuid { get; set; }

        #endregion
    }
}
