/*
 * Holds one product-group row in a selection list. It keeps the chosen group's Guid and uses the
 * ContextGuid given to the constructor to load the matching PrdGroupBusiness, then shows that
 * group's name and code. Changing IsChecked stores the new value and raises PropertyChanged on the
 * UI thread through UiInvokerHolder.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Selection;
using Serilog;
#pragma warning disable 67

namespace EntityCache.Business.Accounting.Selection.ProductGroup
{
    public class PrdGroupSelectedDetListBusiness : IPrdGroupSelectedDetList
    {
        #region Private Fields

        
        private Guid _groupGuid;
        private bool _isChecked;
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Prop

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        public PrdGroupBusiness Group { get; private set; }

        public Guid GetGroupGuid()
        {
            return _groupGuid;
        }
        /// <summary>
        /// The Guid is stored before the lookup is awaited. GetGroupGuid therefore shows the new
        /// value at once, while Group, GroupName and GroupCode change only after
        /// PrdGroupBusiness.GetAsync returns. If the lookup throws, Group keeps its previous value.
        /// </summary>
        public async Task SetGroupGuid(Guid value, CancellationToken token = default)
        {
            _groupGuid = value;
            Group = await PrdGroupBusiness.GetAsync(ContextGuid,value, token);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // If nobody listens or no UI invoker is registered, no notification is sent, but
                // the value is still stored. Exceptions thrown by handlers are logged and not
                // rethrown.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        try
                        {
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
                           
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }, nameof(IsChecked));
                 
            }
        }

        public string GroupName => Group?.Name;
        /// <summary>
        /// While Group is null, GroupName reads null and GroupCode reads 0.
        /// </summary>
        public long GroupCode => Group?.Code ?? 0;

        #endregion

        #region Main Methods

        public PrdGroupSelectedDetListBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion



    }
}
