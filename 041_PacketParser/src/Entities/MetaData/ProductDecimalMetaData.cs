/*
 * Holds pricing inputs for a product: a fee and a profit, each with a calculation type, plus a
 * carat value and an optional base-currency Guid with a quantity. CheckValidationAsync gathers
 * every rule breach as a separate error on one ReturnedSaveFuncInfo, without stopping at the
 * first. Callers must inspect that result for errors.
 */
using System;
using System.Threading.Tasks;

namespace PacketParser.Entities.MetaData
{
    public class ProductDecimalMetaData
    {
        public EnFeeType FeeType { get; set; }
        public decimal Fee { get; set; }

        public EnFeeType ProfitType { get; set; }
        public decimal Profit { get; set; }

        public int Carat { get; set; }
        public Guid? DecimalGuid { get; set; }
        public decimal DecimalQuantity { get; set; }

        public async Task<BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // A null Guid and Guid.Empty are treated alike. A nonzero quantity with neither is
                // an error, while a zero quantity with no Guid passes.
                if ((DecimalGuid ?? Guid.Empty) == Guid.Empty && DecimalQuantity != 0)
                    await res.AddErrorAsync("لطفا ارز مبنا را وارد نمایید").ConfigureAwait(false);
                // A zero fee skips every type check, so Fee 0 with FeeType None is accepted.
                if (Fee != 0)
                {
                    switch (FeeType)
                    {
                        // FixedPrice and VariablePrice accept any nonzero value. A FeeType
                        // matching no case adds no error.
                        case EnFeeType.FixedPrice:
                            break;
                        case EnFeeType.VariablePrice:
                            break;
                        case EnFeeType.Percent:
                            // Exactly 100 passes and 100.5 fails.
                            if (Fee > 100)
                                await res.AddErrorAsync("درصد اجرت ساخت نمی تواند بزرگتر از 100 باشد").ConfigureAwait(false);
                            break;
                        case EnFeeType.None:
                            await res.AddErrorAsync("لطفا نحوه محاسبه اجرا ساخت را وارد نمایید").ConfigureAwait(false);
                            break;
                    }
                }


                // The profit is checked by the same rules as the fee, independently of it.
                if (Profit != 0)
                {
                    switch (ProfitType)
                    {
                        case EnFeeType.FixedPrice:
                            break;
                        case EnFeeType.VariablePrice:
                            break;
                        case EnFeeType.Percent:
                            if (Profit > 100)
                                await res.AddErrorAsync("درصد سود فروشنده نمی تواند بزرگتر از 100 باشد").ConfigureAwait(false);
                            break;
                        case EnFeeType.None:
                            await res.AddErrorAsync("لطفا نحوه محاسبه سود فروشنده را وارد نمایید").ConfigureAwait(false);
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception goes to AddReturnedValue, and the result is still returned rather
                // than thrown.
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
