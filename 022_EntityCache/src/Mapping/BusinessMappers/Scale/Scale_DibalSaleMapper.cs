/*
 * Copies a Scale_DibalSaleBusiness field by field into a new or caller-supplied instance under the
 * given contextGuid. The record holds the Raw value with its RawDate and RawTime, a Parsed flag
 * and paired line values. Each pair has a 1 and a 2 variant: amounts, prices, discounts, signs,
 * animal data, operation and VAT types, weights and codes. It also holds totals, rounding,
 * section, seller, client and key fields. MapAsync performs the copy synchronously and returns a
 * completed task. MapListAsync forwards a sequence with this mapper to
 * MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_DibalSaleMapper : PacketParser.Mapping.IItemAsyncMapper<Scale_DibalSaleBusiness, Scale_DibalSaleBusiness>
    {
        public static Scale_DibalSaleMapper Instance { get; private set; } = new Scale_DibalSaleMapper();
        public Task<Scale_DibalSaleBusiness> MapAsync(string contextGuid, Scale_DibalSaleBusiness source, Scale_DibalSaleBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                // A null source returns null, and a supplied destination is left untouched.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new Scale_DibalSaleBusiness(contextGuid); }

                // Raw, RawDate and RawTime are copied alongside Date and the parsed fields, and
                // nothing is re-parsed here. The destination's parsed values therefore agree with
                // its Raw only as far as the source's did.
                destination.Raw = source.Raw;
                destination.Date = source.Date;
                destination.RawDate = source.RawDate;
                destination.RawTime = source.RawTime;
                // Each numbered pair, such as Amount1 and Amount2 or Price1 and Price2, is copied
                // as two independent properties. No total is recomputed from them, so TotalSum and
                // TotalDiscount below come straight from the source.
                destination.Amount1 = source.Amount1;
                destination.Amount2 = source.Amount2;
                destination.Price1 = source.Price1;
                destination.Price2 = source.Price2;
                destination.Discount1 = source.Discount1;
                destination.Discount2 = source.Discount2;
                destination.AmountSign1 = source.AmountSign1;
                destination.AmountSign2 = source.AmountSign2;
                destination.AnimalLink1 = source.AnimalLink1;
                destination.AnimalLink2 = source.AnimalLink2;
                destination.AnimalNumber1 = source.AnimalNumber1;
                destination.AnimalNumber2 = source.AnimalNumber2;
                destination.ClientKey = source.ClientKey;
                destination.FactorNumber = source.FactorNumber;
                destination.OperationType1 = source.OperationType1;
                destination.OperationType2 = source.OperationType2;
                // Parsed is copied as a value, so a destination built from an unparsed source
                // keeps that unparsed state.
                destination.Parsed = source.Parsed;
                destination.Rounding = source.Rounding;
                destination.RoundingSign = source.RoundingSign;
                destination.SectionMessageNumber = source.SectionMessageNumber;
                destination.SectionNumber = source.SectionNumber;
                destination.Seller = source.Seller;
                destination.TotalDiscount = source.TotalDiscount;
                destination.TotalSum = source.TotalSum;
                destination.TotalSumSign = source.TotalSumSign;
                destination.VatType1 = source.VatType1;
                destination.VatType2 = source.VatType2;
                destination.Weight1 = source.Weight1;
                destination.Weight2 = source.Weight2;
                // Key, Key2 and Group come from source like every other data field. Only
                // ContextGuid below is taken from the argument.
                destination.Key = source.Key;
                destination.Key2 = source.Key2;
                destination.Group = source.Group;
                destination.Code1 = source.Code1;
                destination.Code2 = source.Code2;
                destination.Guid = source.Guid;
                // ContextGuid is set from the argument last, so a supplied destination from
                // another context is moved into this one.
                destination.ContextGuid = contextGuid;


            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            // The same instance that was filled is returned, whether it was created here or passed
            // in.
            return Task.FromResult(destination);
        }
        public Task<List<Scale_DibalSaleBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_DibalSaleBusiness> source, List<Scale_DibalSaleBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
