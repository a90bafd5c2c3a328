/*
 * Copies Scale_DibalSale records between the persistence entity and Scale_DibalSaleBusiness, in
 * both directions. Each direction copies the same fields in the same order: the Raw value and its
 * date and time parts, two parallel sets of line fields ending in 1 and 2, totals with their sign
 * fields, keys, group, codes and Guid. Because the two lists mirror each other, a field added to
 * one side must also be added to the other, or it is lost on a round trip.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
  using JallaLio.Persistence;
  using EntityCache.Business.Scale;
  using EntityCache.Core.Repository.Scale;
  using PacketParser.Entities;
  using PacketParser.Extentions.String;
  using PacketParser.Mapping;
  using SharedAccEntityFramworkPersistence.Entities.Scale;
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  internal class Scale_DibalSalePersistenceRepository : PersistenceRepository<Scale_DibalSaleBusiness, Scale_DibalSale>, IScale_DibalSaleRepository
  {
    /// <summary>
    /// The two MapAsync overloads run synchronously and return their result through
    /// Task.FromResult.
    /// </summary>
    private class mapper : IItemAsyncMapper<Scale_DibalSale, Scale_DibalSaleBusiness>, IItemAsyncMapper<Scale_DibalSaleBusiness, Scale_DibalSale>
    {
      public Task<Scale_DibalSaleBusiness> MapAsync(string contextGuid, Scale_DibalSale source, Scale_DibalSaleBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // A null source yields null even when a destination was passed. Otherwise the passed
          // business object is filled in place, or a new one bound to contextGuid is created.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_DibalSaleBusiness(contextGuid))) != null)
          {
            // Raw is copied together with the separate RawDate and RawTime fields and the derived
            // Date, so both the stored form and its split parts travel across.
            destination.Raw = source.Raw;
            destination.Date = source.Date;
            destination.RawDate = source.RawDate;
            destination.RawTime = source.RawTime;
            // From here on, most values come in pairs with suffixes 1 and 2. Each member of a pair
            // is copied on its own, so a missed line would clear or keep stale only that half.
            destination.Amount1 = source.Amount1;
            destination.Amount2 = source.Amount2;
            destination.Price1 = source.Price1;
            destination.Price2 = source.Price2;
            destination.Discount1 = source.Discount1;
            destination.Discount2 = source.Discount2;
            // Sign fields are copied alongside the values they belong to (AmountSign with Amount,
            // RoundingSign with Rounding, TotalSumSign with TotalSum), so each value keeps its
            // sign.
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
            // Parsed is carried over as stored. The mapper does not recompute it from Raw.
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
            // Key, Key2, Group, Code1 and Code2 are plain copies. None of them is checked or
            // converted here.
            destination.Key = source.Key;
            destination.Key2 = source.Key2;
            destination.Group = source.Group;
            destination.Code1 = source.Code1;
            destination.Code2 = source.Code2;
            // Guid is copied last and taken from the source, so a reused destination takes on the
            // source's identity.
            destination.Guid = source.Guid;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          // A message with the cancellation text becomes OperationCanceledException. Other errors
          // are logged and rethrown.
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }

      public Task<Scale_DibalSale> MapAsync(string contextGuid, Scale_DibalSaleBusiness source, Scale_DibalSale destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // The entity direction creates a bare Scale_DibalSale when no destination is supplied,
          // because the entity takes no contextGuid. A null source still returns null.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_DibalSale())) != null)
          {
            // This list has the same order and fields as the business-side list above, so the two
            // can be checked side by side.
            destination.Raw = source.Raw;
            destination.Date = source.Date;
            destination.RawDate = source.RawDate;
            destination.RawTime = source.RawTime;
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
            destination.Key = source.Key;
            destination.Key2 = source.Key2;
            destination.Group = source.Group;
            destination.Code1 = source.Code1;
            destination.Code2 = source.Code2;
            // Guid comes across as well, so the entity keeps the business object's identity.
            destination.Guid = source.Guid;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          // The same cancellation handling as the other direction applies.
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }
    }
  }
}
