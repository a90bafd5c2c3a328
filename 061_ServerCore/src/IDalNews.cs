/*
 * Stores a department's WebNews items: a list save reported through ReturnedSaveFuncInfo, a load
 * by int Id, and a listing filtered by a Modified date.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalNews
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, List<WebNews> lst);

        Task<WebNews> LoadDataAsync(short DepId, int Id);

        Task<List<WebNews>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken);

    }
}
