/*
 * A repository for full-text word entities that keeps everything from
 * FullTextWordPersistenceRepositoryBase except batch saving. Its one override replaces
 * SaveRangeAsync with a NotImplementedException, so a range save of FullTextWordBusiness items
 * through this type always throws.
 */
using EntityCache.Business.Ensembles.Fardi;
using EntityCache.Business.Ensembles.People;
using EntityCache.Business.FormulaModule;
using EntityCache.Business.Indexes;
using EntityCache.Business.NewFolder;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Infrastructures;
using EntityCache.Repositories.SyncRepo;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping.Reports;
using PacketParser.Repositories;

using Serilog;

using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories;
internal class FullTextWordPersistenceRepository : FullTextWordPersistenceRepositoryBase
{
    /// <summary>
    /// The context holder is passed unchanged to the base repository, which owns all other
    /// persistence behaviour.
    /// </summary>
    public FullTextWordPersistenceRepository(ContextHolder context) : base(context) { }

    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<FullTextWordBusiness> lst, short tryCount, CancellationToken token, string tranName)
    {
        throw new System.NotImplementedException("توقع نداریم که فراخوانی بشه!"); } }
