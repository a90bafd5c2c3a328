using System;
using System.Threading;
using Accounting.DataAccess;
using EntityCache.Core;
using EntityCache.DataAccess;
using EntityCache.DataAccess.Interface; 
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Status record for receipts, bound to one context through the constructor. The static
    /// single-slot semaphore gates database work, but nothing in this class acquires it.
    /// </summary>
    public class ResidStatusBusiness : Serializable<ResidStatusBusiness> ,IResidStatus
    {
        /// <summary>
        /// سمافور تک نفره برای انجام عملیات بانکی
        /// <para>در برخی موارد همچون پرینت و ذخیره ثبت سند یک عملیات بانکی در حال حاضز وجود دارد نمی تواند عملیاتی جدید راه اندازی شود</para>
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        
        public Guid Guid { get; set; }
        
        public DateTime Modified { get; set; }
        
        public string Name { get; set; }
        
        public bool Status { get; set; }

        public string Description { get; set; }
        
        public string ContextGuid { get; set; }
        
        
        /// <summary>
        /// The context key is fixed here, and everything else is left at its default.
        /// </summary>
        public ResidStatusBusiness(string contextGuid)
        {
          
            ContextGuid=contextGuid;
        }
    }
}
