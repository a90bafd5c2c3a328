/*
 * Declares WebGoldAndCurrencyDetail access: GetAllNotSendsAsync, a read driven by a
 * GoldAndCurrencyDetailFilter, and UpdateAsync on one row by its long ID. Both reads may return
 * null.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.GoldAndCurrency;
using PacketParser.Filters.GoldAndCurrency;


using Server.Core.Connection;

namespace Server.Core;

public interface IDalGoldAndCurrencyDetail
{
    Task<List<WebGoldAndCurrencyDetail>?> GetAllNotSendsAsync(CancellationToken token);
    Task<List<WebGoldAndCurrencyDetail>?> GetDataByFilterAsync(GoldAndCurrencyDetailFilter filter, CancellationToken token);
    Task<ReturnedSaveFuncInfo> UpdateAsync(long ID, CancellationToken token);
}
