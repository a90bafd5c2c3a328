/*
 * Holds one row of a product selection: its own Guid, the header's Guid in MasterGuid, a product
 * guid with the product data loaded for it, and a checked flag that UI bindings can observe.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Accounting;
using System.ComponentModel;
using PacketParser.Assistance;

namespace EntityCache.Business.Accounting
{
    public class PrdSelectedDetListBusiness : IPrdSelectedDetList, PacketParser.Entities.Interfaces.IHasContext
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public ProductCompactBusiness Prd { get; private set; }
        private Guid prdGuid;
        public Guid GetPrdGuid() { return prdGuid; }
        /// <summary>
        /// The guid is stored first and Prd is then loaded for it, so GetPrdGuid returns the new
        /// value even while the load is pending or if it fails.
        /// </summary>
        public async Task SetPrdGuid(Guid value, EnSystem system, CancellationToken token = default)
        {
            prdGuid = value;
            Prd = await ProductCompactBusiness.GetAsync(ContextGuid, value, system, null, "", token, true);
        }
        public Guid MasterGuid { get; set; }

        bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                // The change event is raised on the UI thread, and only when there are subscribers
                // and an invoker is registered; the field is updated in any case.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(
                        () => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked))));
                }
            }
        }
        /// <summary>
        /// Both stay null until SetPrdGuid has loaded Prd.
        /// </summary>
        public string PrdName => Prd?.Name;
        public string PrdCode => Prd?.IdProduct;
        public string ContextGuid { get; set; }
        public bool Status { get; set; } = true;
        public string Description { get; set; } = "";
        public PrdSelectedDetListBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        static readonly SemaphoreSlim _databaseSemaphore = new(1, 1);

    }
}
