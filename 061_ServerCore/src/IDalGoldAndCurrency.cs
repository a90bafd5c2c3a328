/*
 * Declares saving a WebGoldAndCurrency master with a decimal price, and reading ranked
 * WebGoldAndCurrencyReport rows as a nullable list.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.GoldAndCurrency;


using Server.Core.Connection;

namespace Server.Core;

public interface IDalGoldAndCurrency
{
    Task<ReturnedSaveFuncInfo> SaveAsync(WebGoldAndCurrency master, decimal price, CancellationToken token);
    Task<List<WebGoldAndCurrencyReport>?> GetAllRankedDataAsync(CancellationToken token);
}
