/*
 * Provides a read-only view row of a sanad detail line. It holds debit and credit accounts,
 * amounts, quantities, product and depot references, and display helpers for the date and the
 * sanad status. Two static methods query the context's ViewSanadDetailCover repository for rows
 * whose relations are invalid. One method returns the raw rows; the other groups those rows by
 * document detail type into InvalidRelationModel summaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using EntityCache.Core;
using EntityCache.Models.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using Serilog;

namespace EntityCache.Business.Accounting.Sanad
{
    public class ViewSanadDetailCoverBusiness : IViewSanadDetailCover, IHasContext
    {

        public Guid Guid { get; set; }




        public Guid? DebitMoeinGuid { get; set; }



        public Guid? DebitTafsilGuid { get; set; }




        public DateTime Date { get; set; }
        /// <summary>
        /// This converts the Gregorian Date to a Shamsi string on every read, so it always reflects
        /// the current Date.
        /// </summary>
        public string DateSh { get { return Calendar.MiladiToShamsi(this.Date); } }




        public Guid AsGuid { get; set; }


        public DocumentDet AsType { get; set; }




        public decimal Debit { get; set; }




        public decimal Credit { get; set; }
        public Guid? CashierGuid { get; set; }




        public int SanadNo { get; set; }




        public SanadSt SanadSt { get; set; }
        /// <summary>
        /// This is computed from SanadSt through GetDisplay each time, and is never stored.
        /// </summary>
        public string SanadStatusForDisplay { get { return this.SanadSt.GetDisplay(); } }




        public int Id2 { get; set; }




        public Guid? CreditMoeinGuid { get; set; }




        public Guid? CreditTafsilGuid { get; set; }




        public decimal Qt { get; set; }





        public decimal Price { get; set; }




        public decimal Qt2 { get; set; }




        public decimal RDiscount { get; set; }
        /// <summary>The stored real balance of the row's account, when the view carries one.</summary>
        public decimal? RealAccount { get; set; }




        public decimal RBazaryab { get; set; }




        public string Serial { get; set; }




        public string SanadDesc { get; set; }




        public string RDesc { get; set; }

        public Guid? ProductGuid { get; set; }

        public Guid? DepotGuid { get; set; }

        public Guid? VahedGuid { get; set; }

        public DateTime? DateMoaser { get; set; }

        public Guid? DecimalGuid { get; set; }

        public decimal DecimalQt { get; set; }

        public decimal DecimalPrice { get; set; }

        public Guid? DetailGuid { get; set; }

        public Document AsTypeDocument { get; set; }

        public string ContextGuid { get; set; }

        public Guid? TafsilGuid2 { get; set; }

        public Guid? TafsilGuid3 { get; set; }

        public Guid? TafsilGuid4 { get; set; }
        /// <summary>Detail account of the partner (hamkar) the line is shared with, if any.</summary>
        public Guid? HamkarGuid { get; set; }

        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public ViewSanadDetailCoverBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Delegates straight to the repository of the cache chosen by contextGuid and returns its
        /// task without awaiting it.
        /// </summary>
        public static Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetailCover.GetAllInvalidRelationsAsync(token, tranName);

        }

        /// <summary>
        /// Builds one summary per AsType value. For example, rows with types A, A and B yield two
        /// models: A with Count 2 and B with Count 1, each holding its own rows in SanadList.
        /// </summary>
        public static async Task<IEnumerable<InvalidRelationModel>> GetAllInvalidRelationsModelAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var tmp = await GetAllInvalidRelationsAsync(contextGuid, token, tranName);
                // A null or empty result yields null, not an empty sequence, so callers must check
                // for null.
                if (tmp == null || !tmp.Any())
                    return null;
                // The grouping is gathered into a dictionary first. Count and SanadList therefore
                // come from the same list, and Count always equals SanadList's length. The final
                // Select is deferred, so each enumeration builds new model objects.
                return tmp.GroupBy(l => l.AsType).ToDictionary(g => g.Key, g => g.ToList()).Select(q => new InvalidRelationModel()
                {
                    AsType = q.Key,
                    Count = q.Value.Count,
                    SanadList = q.Value.ToList()
                });
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown unchanged, so callers still see the original
                // exception.
                Log.Error(e,"");
                 throw;
            }
        }
    }
}
