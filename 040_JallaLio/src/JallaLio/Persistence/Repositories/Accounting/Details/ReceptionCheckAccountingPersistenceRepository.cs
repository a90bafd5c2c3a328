/*
 * Reads reception check rows from the accounting database context and turns them into business
 * objects or report rows. GetAsync locks and loads one check by Guid, GetAllAsync merges eighteen
 * helper query results into one list, and GetAllReportAsync filters checks and sums them per
 * DateSh. Each method gets its context through the optional transaction name. It disposes that
 * context in its finally block only when the name is null or empty, and otherwise leaves it open
 * for the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using JallaLio.Entities.Details;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Filters;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
	internal partial class ReceptionCheckAccountingPersistenceRepository : ReceptionCheckMasterPersistenceRepository
	{
		public ReceptionCheckAccountingPersistenceRepository(ContextHolder db) : base(db)
		{
		}
		public override async Task<ReceptionCheckBusiness?> GetAsync(Guid guid, CancellationToken token, string? tranName)
        {
	        // The cast requires the holder to return an Acc_ModelContext; any other context type
	        // throws InvalidCastException here.
	        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new();
        try
        {
	        // The updlock and holdlock hints make SQL Server keep an update lock on the matched
	        // row until the surrounding transaction ends. The {0} placeholder passes the Guid as a
	        // SQL parameter.
	        var result = await context.ReceptionCheck.FromSqlRaw("select * from Acc_ReceptionCheck with (updlock, holdlock) where Guid={0}", guid).ToListAsync(token);
	        // SingleOrDefault gives null when no row matches and throws when two or more rows
	        // share the Guid.
	        var entities = result.SingleOrDefault();
	        
	        // The modified column is touched only inside a named transaction, so a plain read
	        // writes nothing.
	        if (!String.IsNullOrEmpty(tranName))
                await context.ExecuteNoneQueryAsync($"update Acc_ReceptionCheck set modified=getdate() where Guid='{guid}'", null, tranName, token, commandType: CommandType.Text);


			// Mapping runs with the same transaction name and token, so related lookups see the
			// locked row.
			if (entities!=null)
		        return await MapFromDatabase.MapAsync(ContextGuid, entities, null, tranName, token);
	        return null;
        }
        catch (Exception e)
        {
	        // A bare throw after logging keeps the original stack trace for the caller.
	        Log.Error(e,"");
	        throw;
        }
        finally
        {
	        // With a named transaction the context stays open, because later calls in that
	        // transaction reuse it.
	        if (string.IsNullOrEmpty(tranName))
		        await context.DisposeAsync();
        }
        }

        public override async Task<IEnumerable<ReceptionCheckReportBusiness>?> GetAllAsync(CancellationToken token, string? tranName
	        , Guid? tafsilGuid)
        {
	        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
	            // The helpers run one after another on the same context. Union drops duplicates
	            // using the element type's equality. If the first helper returns null, the ?.
	            // chain short-circuits and the method returns null.
	            var result =
                    (await GetAllMojodDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllBargashtiDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllKharjShodeDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllVagozarShodeDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllNaghdShodeDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllBatelShodeDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllVosolShodeDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllMojodBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllBargashtiBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllKharjShodeBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllVagozarShodeBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllNaghdShodeBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllBatelShodeBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllVosolShodeBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllEntezamiMojodDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllEntezamiMojodBeginningTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllEntezamiOdatDuringTheCourceAsync(context, tafsilGuid))
                        ?.Union(await GetAllEntezamiOdatBeginningTheCourceAsync(context, tafsilGuid));

                // ToList forces evaluation here, before the finally block can dispose the context.
                return result?.ToList();
	          
            }
            catch (Exception e)
            {
	            Log.Error(e,"");
	            throw;
            }
            finally
            {
	            if (string.IsNullOrEmpty(tranName))
		            await context.DisposeAsync();
            }
        }


        public override async Task<IEnumerable<BedehiTalabModel>?> GetAllReportAsync(BedehiTalabReportFilter filter
	        , CancellationToken token, string? tranName)
        {
	        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
	            IQueryable<ReceptionCheck>? set = context.ReceptionCheck;

				if (filter!=null)
				{
		          // Both date bounds are inclusive, and each filter narrows the query built so
		          // far.
		          if(filter.DateFrom.HasValue)		
			          set = set?.Where(q => q.Date >= filter.DateFrom);
		          
		          if(filter.DateTo.HasValue)		
			          set = set?.Where(q => q.Date <= filter.DateTo);
		          
		          // A Count of zero, below zero or null leaves the row count unlimited. Take
		          // applies after the date filters.
		          if (filter.Count>0)
			          set = set?.Take((int)filter.Count);
				}

				// Any runs its own query, and an empty match yields null rather than an empty
				// sequence.
				if (set == null || !set.Any())
		            return null;

	            var result= await MapFromDatabase.MapListAsync(ContextGuid,set, null, tranName, token);

				// Rows are grouped by DateSh. For example, three checks sharing one DateSh with
				// prices 100, 200 and 300 give a row with Count 3 and Sum 600.
				var  data = result.GroupBy(q => q.DateSh);


				return data?.Select(q => new BedehiTalabModel
				{
					Count = q.Count(),
					DateSh = q.Key,
					Sum = q.Sum(p => p.Price)
				});

            }
            catch (Exception e)
            {
	            Log.Error(e,"");
	            throw;
            }
            finally
            {
	            if (string.IsNullOrEmpty(tranName))
		            await context.DisposeAsync();
            }
        }

       
    }
}
