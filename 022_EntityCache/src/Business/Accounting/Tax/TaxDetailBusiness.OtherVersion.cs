/*
 * Models one detail row of a tax definition: product, fee and profit tax percentages, an ordinal
 * and a description, linked to its parent TaxBusiness. GetFactoryAsync builds a new row from its
 * master, taking the context, master reference and the master's next ordinal. SetOrdinalChange
 * swaps ordinals with a sibling in the master's DetailList, and CheckValidationAsync checks the
 * percentage ranges. Dispose clears the master link and raises OnDisposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using PacketParser.Entities.JaegerMonitoring;
using PacketParser.Entities.Repos.Interfaces;
using PacketParser.Utilities.Validation;
using EntityCache.Composition;
using System.Linq;
using PacketParser.Repositories;
using PacketParser.Entities.Repos.Relations;
using Serilog;

namespace EntityCache.Business.Accounting.Tax
{
    public class TaxDetailBusiness : PacketParser.Entities.Serializable<TaxDetailBusiness>
        , ITaxDetail
        , IHasMasterGuid
        , IHasContext
    {
        #region PublicVars

        /// <summary>
        /// Raised from Dispose through RaiseEvent, after Master has been cleared.
        /// </summary>
        public event Func<object, EventArgs, Task> OnDisposed;

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public decimal ProductTaxPercent { get; set; }
        public decimal FeeTaxPercent { get; set; }
        public decimal ProfitTaxPercent { get; set; }
        /// <summary>
        /// Rounds to three decimals and shows '/' as the decimal mark, e.g. 9.12345 becomes
        /// "9/123".
        /// </summary>
        public string ProductPercentForDisplay => Math.Round((double)ProductTaxPercent, 3).ToString().Replace(".", "/");
        public string FeePercentForDisplay => Math.Round((double)FeeTaxPercent, 3).ToString().Replace(".", "/");
        public string ProfitPercentForDisplay => Math.Round((double)ProfitTaxPercent, 3).ToString().Replace(".", "/");
        public short Ordinal { get; set; }
        public string Description { get; set; }
        public string ContextGuid { get; set; }

        #endregion

        #region InstanceVars

        #region RelatedEntities

        public TaxBusiness Master { get; internal set; }

        #endregion

        #endregion

        #region Properties

        public EntityChangeSt ChangeStatus { get; set; }
        public byte[] EditImage => ImageResourceManager.EditImage;
        public byte[] DeleteImage => ImageResourceManager.OrderDeleteImage;

        #endregion

        #region PrivateVars

        private bool _isDisposed;

        #endregion

        #region Ctor

        internal TaxDetailBusiness() : base()
        {
            // Every instance starts marked New until ChangeStatus is set elsewhere.
            ChangeStatus = EntityChangeSt.New;
        }

        #endregion

        #region Mthods

        #region FactoryMethods

        public static Task<TaxDetailBusiness> GetFactoryAsync(TaxBusiness master, CancellationToken token = default, string tranName = "")
        {
            // A null master throws at once, because every field assigned below is read from it.
            if (master == null) throw new NullReferenceException("master");

            var res = new TaxDetailBusiness();
            // Other exceptions while copying master fields are logged, and the partly filled
            // object is still returned. ThreadAbortException is rethrown.
            try
            {
                res.Guid = Guid.NewGuid();
                res.ContextGuid = master.ContextGuid;
                res.Master = master;
                res.MasterGuid = master.Guid;
                // NextOrdinal is read from the master, but the new row is not added to the
                // master's DetailList here.
                res.Ordinal = master.NextOrdinal;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Task.FromResult(res);
        }

        #endregion
        public override void Dispose(bool disposing)
        {
            try
            {
                // The flag turns repeated Dispose calls into no-ops, so OnDisposed fires at most
                // once.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                Master = null;

                OnDisposed?.RaiseEvent(this, new EventArgs());

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        public void SetOrdinalChange(short ordinal)
        {
            try
            {
                var oldOrdinal = Ordinal;

                // Skips no-op changes and rows whose current ordinal is negative.
                if (oldOrdinal == ordinal || oldOrdinal < 0)
                    return;

                Ordinal = ordinal;

                // Finds a different sibling already holding the target ordinal and gives it this
                // row's old ordinal. For example, with rows at 1 and 2, moving row 2 to 1 moves
                // the other row to 2. The nested call matches nothing further unless a third row
                // also holds the old ordinal.
                var nowFoundObj = Master?.DetailList?.ToList()?.FirstOrDefault(p => p != null && p.Ordinal == ordinal && p.Guid != Guid);
                if (nowFoundObj == null) return;

                nowFoundObj.SetOrdinalChange(oldOrdinal);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
       

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // At least one percentage must be positive and none may exceed 100. Exactly 100
                // passes, and a zero in one field is allowed when another field is positive.
                if (ProductTaxPercent <= 0 && FeeTaxPercent <= 0 && ProfitTaxPercent <= 0)
                    await res.AddErrorAsync($"لطفا یکی از مقادیر درصد مالیات را وارد نمایید");

                if (ProductTaxPercent > 100)
                    await res.AddErrorAsync($"درصد مالیات کالا باید بین 1 تا 100 درصد باشد");

                if (FeeTaxPercent > 100)
                    await res.AddErrorAsync($"درصد مالیات اجرت باید بین 1 تا 100 درصد باشد");

                if (ProfitTaxPercent > 100)
                    await res.AddErrorAsync($"درصد مالیات سود باید بین 1 تا 100 درصد باشد");


            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to the result rather than thrown.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

    }
}
