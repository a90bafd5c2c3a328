/*
 * Represents one tax row under a TaxBusiness master, holding product, fee and profit tax
 * percentages with rounded display strings, an ordinal, and a disposal notification.
 * GetFactoryAsync creates a row linked to its master with the master's next ordinal.
 * SetOrdinalChange swaps ordinals with a sibling in the master's DetailList. CheckValidationAsync
 * collects percentage errors, and Dispose detaches the master and raises OnDisposed at most once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using static PacketParser.Utilities;

namespace EntityCache.Business.Accounting.Tax
{
    public class TaxDetailBusiness : Serializable<TaxDetailBusiness>, ITaxDetail, PacketParser.Entities.Interfaces.IHasContext
    {

        private bool _isDisposed = false;
        public event Func<object, EventArgs, Task> OnDisposed;


        #region Properties
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public Decimal ProductTaxPercent { get; set; }
        public Decimal FeeTaxPercent { get; set; }
        public Decimal ProfitTaxPercent { get; set; }
        /// <summary>
        /// Rounds to DigitForRound digits and shows "/" as the decimal mark. For example, 9.12345
        /// with 3 digits becomes "9.123" and then "9/123". ToString follows the current culture, so
        /// the replacement only applies where that culture writes ".".
        /// </summary>
        public string ProductPercentForDisplay => Math.Round((double)ProductTaxPercent, DigitForRound).ToString().Replace(".", "/");
        public string FeePercentForDisplay => Math.Round((double)FeeTaxPercent, DigitForRound).ToString().Replace(".", "/");
        public string ProfitPercentForDisplay => Math.Round((double)ProfitTaxPercent, DigitForRound).ToString().Replace(".", "/");
        public short Ordinal { get; set; }
        public string Description { get; set; }
        public string ContextGuid { get; set; }


        public TaxBusiness Master { get; internal set; }

        #region ChangeStatus
        public EntityChangeSt ChangeStatus { get; set; }
        #endregion


        public byte[] EditImage => EntityCache.Utilities.ImageResourceManager.EditImage;
        public byte[] DeleteImage => EntityCache.Utilities.ImageResourceManager.OrderDeleteImage;


        /// <summary>
        /// Getter-only, so it is fixed in the constructor. It falls back to 3 when the cache or its
        /// MultiLanguageConfig is null, and it is left out of JSON.
        /// </summary>
        [JsonIgnore] public short DigitForRound { get; }
        #endregion




        #region  internal methods -->

        /// <summary>
        /// Internal, so rows are created through GetFactoryAsync. A new row starts as Edited, and a
        /// failure in this body is logged while the object is still constructed.
        /// </summary>
        internal TaxDetailBusiness(string contextGuid)
        {
            try
            {
                ContextGuid = contextGuid;
                ChangeStatus = EntityChangeSt.Edited;
                DigitForRound = ClsCache.GetCache(ContextGuid)?.MultiLanguageConfig?.DigitForRound ?? 3;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        #endregion




        /// <summary>
        /// Throws for a null master. It sets the link both ways it is stored here (Master and
        /// MasterGuid) and takes Ordinal from master.NextOrdinal, but it does not add the row to
        /// master's DetailList itself.
        /// </summary>
        public static Task<TaxDetailBusiness> GetFactoryAsync(TaxBusiness master, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            if (master == null)
            {
                throw new NullReferenceException(nameof(master));
            }

            var res = new TaxDetailBusiness(master.ContextGuid);
            try
            {
                res.Guid = Guid.NewGuid();
                res.ContextGuid = master.ContextGuid;
                res.Master = master;
                res.MasterGuid = master.Guid;
                res.Ordinal = master.NextOrdinal;
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }

            return Task.FromResult(res);
        }
        /// <summary>
        /// The _isDisposed flag makes repeated calls no-ops. Master is cleared before OnDisposed
        /// fires, so handlers see a row that is already detached.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) { return; }
                _isDisposed = true;

                Master = null;
                OnDisposed?.RaiseEvent(this, new EventArgs());
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }




        /// <summary>
        /// Swaps ordinals with a sibling. For example, if row A has 2 and row B has 4,
        /// A.SetOrdinalChange(4) sets A to 4, finds B at 4, and calls B.SetOrdinalChange(2). B sets
        /// 2 and finds no other row at 2, so the chain stops. A negative current ordinal or an
        /// unchanged value does nothing, and without a Master only this row changes.
        /// </summary>
        public void SetOrdinalChange(short ordinal)
        {
            try
            {
                var orginalOrdinal = Ordinal;
                if (orginalOrdinal == ordinal || orginalOrdinal < 0) { return; }

                Ordinal = ordinal;
                var otherRowWithSamOrdinal = Master?.DetailList?.ToList().FirstOrDefault(p => p != null && p.Ordinal == ordinal && p.Guid != Guid
                );
                if (otherRowWithSamOrdinal == null) { return; }

                otherRowWithSamOrdinal.SetOrdinalChange(orginalOrdinal);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }


        /// <summary>
        /// Adds an error if all three percentages are zero or below, and a separate error for each
        /// percentage above 100; every error is collected before returning rather than stopping at
        /// the first.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (ProductTaxPercent <= 0 && FeeTaxPercent <= 0 && ProfitTaxPercent <= 0)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا یکی از مقادیر درصد مالیات را وارد نمایید")).ConfigureAwait(false);
                }

                if (ProductTaxPercent > 100)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("درصد مالیات کالا باید بین 1 تا 100 درصد باشد")).ConfigureAwait(false);
                }

                if (FeeTaxPercent > 100)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("درصد مالیات اجرت باید بین 1 تا 100 درصد باشد")).ConfigureAwait(false);
                }

                if (ProfitTaxPercent > 100)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("درصد مالیات سود باید بین 1 تا 100 درصد باشد")).ConfigureAwait(false);
                }

            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }

            return res;
        }

    }
}
