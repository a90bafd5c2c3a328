/*
 * Represents one line of a document-detail report, with its debit, credit, quantity and the
 * account guids at three levels. The related account objects are looked up lazily through each
 * class's static Get, using this row's context, and are then kept on the row. The Kol guid can
 * come from the Moein account when it was not set directly. UpdateList fills in a running balance
 * over a sequence of rows. AsId_To_AsGuidAsync maps a document id to its guid through the
 * context's cache repository.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Serilog.Formatting.Compact;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class SanadDetReportBusiness : IHasContext
    {
        /// <summary>
        /// Backing field for KolGuid; while it is empty it can be filled from the Moein account on
        /// read.
        /// </summary>
        private Guid _kolGuid;
        public int RowIndex { get; set; }
        private MoeinBusiness _moein;
        /// <summary>
        /// Looked up on first read and kept. It stays null while MoeinGuid is empty, and a lookup
        /// that returns null is tried again on the next read. A loaded value is not replaced if
        /// MoeinGuid changes later.
        /// </summary>
        public MoeinBusiness Moein
        {
            get
            {
                if (_moein == null && MoeinGuid != Guid.Empty)
                {
                    _moein = MoeinBusiness.Get(ContextGuid, MoeinGuid);
                }
                return _moein;
            }
        }

        private KolBusiness _kol;

        /// <summary>
        /// Reading this can start a Moein lookup first, because KolGuid may be derived from the
        /// Moein account.
        /// </summary>
        public KolBusiness Kol
        {
            get
            {
                if (_kol == null && KolGuid != Guid.Empty)
                {
                    _kol = KolBusiness.Get(ContextGuid, KolGuid);
                }
                return _kol;
            }
        }

        private TafsilBusiness _tafsil;

        public TafsilBusiness Tafsil
        {
            get
            {
                if (_tafsil == null && TafsilGuid != Guid.Empty)
                {
                    _tafsil = TafsilBusiness.Get(ContextGuid, TafsilGuid);
                }
                return _tafsil;
            }
        }

        public SanadDetReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }
        /// <summary>
        /// Unlike MoeinName and TafsilName, this does a fresh lookup on every read instead of using
        /// the kept Kol object.
        /// </summary>
        public string KolName { get => KolBusiness.Get(ContextGuid, KolGuid)?.Name ?? ""; }

        public Guid KolGuid {
            get {
                // A value that was set explicitly wins. Otherwise the Kol guid is taken from the
                // Moein account and stored. Example: no Kol set and MoeinGuid pointing to an
                // account whose KolGuid is K gives K, and later reads return K without another
                // lookup.
                if (_kolGuid == Guid.Empty && MoeinGuid != Guid.Empty) _kolGuid = Moein?.KolGuid ?? Guid.Empty;
                return _kolGuid;
            }
            set => _kolGuid = value;
        }

        /// <summary>
        /// Each code is 0 when its account guid is empty or the lookup finds nothing.
        /// </summary>
        public long CodeKol { get => Kol?.Code ?? 0; }
        public long CodeMoein { get => Moein?.Code ?? 0; }
        public long CodeTafsil { get => Tafsil?.Code ?? 0; }
        public Guid MoeinGuid { get; set; }
        public string MoeinName { get => Moein?.Name ?? ""; }
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get => Tafsil?.Name ?? ""; }

        [Obsolete("Use Account Table", true)]
        public decimal CurrentTafsilAccount { get => Tafsil?.Account ?? 0; }

        public string Description { get; set; } = "";

        public Guid UserGuid { get; set; }

        public string UserName { get; set; }

        public decimal Debit { get; set; }

        public decimal Credit { get; set; }

        public Guid DecimalGuid { get; set; }

        public float Qt { get; set; }

        public Guid MasterGuid { get; set; }

        public string SanadNo { get; set; }

        public short AsType { get; set; }

        public Guid AsGuid { get; set; }

        [Obsolete]
        public int AsId { get; set; }

        public string ContextGuid { get; set; }

        public decimal Remain { get; set; }
        /// <summary>
        /// Shows the balance without its sign, grouped with no decimals by the current culture. For
        /// example, -1234567.8 becomes "1,234,568" under an English culture. The sign is conveyed
        /// by Tashkhis.
        /// </summary>
        public string RemForDisplay { get => Math.Abs(Remain).ToString("N0"); }
        public string Tashkhis { get => PacketParser.Utilities.AccountTashkhis(Remain); }

        public bool IsChecked { get; set; }

        public DateTime DateM { get; set; }

        public string DateSh { get => PacketParser.Calendar.MiladiToShamsi(DateM); }

        /// <summary>
        /// Computes a running balance of credit minus debit in enumeration order and writes it to
        /// each row. A row with RowIndex 1 restarts the sum at zero, so several groups can share
        /// one list. Example: credit 100 gives 100, then debit 30 gives 70, then a RowIndex-1 row
        /// with debit 50 gives -50. A null list changes nothing. Errors are logged and rethrown.
        /// </summary>
        public static void UpdateList(IEnumerable<SanadDetReportBusiness> list)
        {
            try {
                decimal pr = 0;
                if (list != null)
                {
                    foreach (var row in list)
                    {
                        if (row.RowIndex == 1)
                        {
                            pr = 0;
                        }
                        pr = pr + row.Credit - row.Debit;
                        row.Remain = pr;
                    }
                }
            }
            catch (Exception e) {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// this function finds and returns related guid of document by it's id
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="asId">id of document</param>
        /// <param name="asType">determines if related document is a sanad or accarticle</param>
        /// <returns></returns>
        public static async Task<Guid> AsId_To_AsGuidAsync(string contextGuid, int asId, Document asType, CancellationToken token = default, string tranName = "")
        {
            Guid ret = Guid.Empty;
            try {
                // When the context's source is not the cache, Guid.Empty is returned without
                // querying.
                if (ClsCache.GetCache(contextGuid).Source != ENSource.Cache) return ret;
                ret = await ClsCache.GetCache(contextGuid).CacheRepository.ISanad.AsId_To_AsGuidAsync(asId, asType, token, tranName);
            }
            catch (Exception e) {
                Log.Error(e, "");
                throw;
            }
            return ret;
        }
    }
}
