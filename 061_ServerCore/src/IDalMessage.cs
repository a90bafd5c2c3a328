/*
 * Stores WebMessage rows. InsertAsync returns the new row's long id inside
 * ReturnedSaveFuncInfoWithValue, and UpdateAsync takes such an id back together with a depId and
 * an enMessageSender value. Reads narrow in steps: across all departments, within one depID, then
 * for one sender within a depID. Each read is also filtered by an EnTelegramType.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Message;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalMessage
    {
        Task<ReturnedSaveFuncInfoWithValue<long>> InsertAsync(WebMessage webMessage, short depID);

        Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateAsync(long id, short depId, enMessageSender en);

        Task<List<WebMessage>> GetAllAsync(enMessageSender enWeb, CancellationToken cancellationToken, EnTelegramType encontactType);

        Task<List<WebMessage>> GetAllAsync(short depId, enMessageSender enWeb, CancellationToken cancellationToken, EnTelegramType encontactType);

        Task<List<WebMessage>> GetAllAsync(long sender, short depID, enMessageSender enWeb, CancellationToken cancellationToken, EnTelegramType encontactType);

        /// <summary>
        /// Returns a single WebMessage, not a list, for one sender within a department.
        /// </summary>
        Task<WebMessage> GetNextMessageAsync(short depID, long senderNumber, CancellationToken cancellationToken, EnTelegramType encontactType);

	}
}
