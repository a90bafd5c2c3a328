/*
 * Saves a reception and its child records inside the named transaction, collecting each step's
 * outcome in one ReturnedSaveFuncInfo. The business item is mapped to a database model and written
 * with add-or-update. Its details, checks, enteghal rows, bank and naghd lists and relationships
 * are then replaced or saved in a fixed order through the child repositories. Context changes are
 * flushed with SaveChanges once after the relationship removal and again after a linked sanad is
 * saved. A duplicate guard for one source can end the method early with an empty result, and any
 * failure other than cancellation is logged, added to the result and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Details;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Ef;
using EntityCache.Mapping.BusinessMappers.Sanad;
using EntityCache.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.product;
using static PacketParser.DefaultsCoding.ParentDefaults;

namespace JallaLio.Persistence.Repositories
{
	public abstract partial class ReceptionPersistenceRepositoryBase
    : IReceptionRepository
	{
        /// <summary>
        /// The tranName argument is passed to every mapper, context and child-repository call, so
        /// all writes below share one transaction name, and the returned object gathers the results
        /// added by each step.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, CancellationToken token, string tranName)
        {
            // A null or empty transaction name is rejected before any mapping or database work
            // starts.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

        // The same 60000 value is handed to both the monitor and GetContextAsync.
        const int ConteDatatime = 60000;  //1  Minute
        using var monitor=new PacketParser.Entities.JaegerMonitor("SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", ConteDatatime);

            var res = new ReturnedSaveFuncInfo();
		    try
		    {
                // A new reception gets its Guid here, before mapping, so the model and every child
                // save below use the same key.
                if (item.Guid==Guid.Empty) item.Guid=Guid.NewGuid();

		        var model = await MapToDatabase.MapAsync(ContextGuid, item,null, tranName, token).ConfigureAwait(false);
		        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, ConteDatatime, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 254).ConfigureAwait(false);
                // This duplicate guard applies only to the InvoiceMilFi source and newly created
                // items: a reception whose stored MetaData already contains the serialized message
                // counts as already saved.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.InvoiceMilFi &&
                    item.ChangeStatus == EntityChangeSt.New                            )
                {
                    if (!string.IsNullOrEmpty(item?.MetaData?.Message))
                    {
                        var jsonMessage = Json.ToStringJson(item.MetaData.Message, false);
                        if (context.Receptions.FirstOrDefault(q =>
                                !string.IsNullOrEmpty(q.MetaData) && q.MetaData.Contains(jsonMessage)) is not null)
                        {
                            // Returns the empty result with nothing written, and the model mapped
                            // above is discarded.
                            return res;
                        }
                    }
                }
                // An empty order Guid is stored as null, and the order type is cleared with it so
                // the two stay consistent.
                if (model.OrderGuid==Guid.Empty)
                {
                    model.OrderGuid=null;
                    model.OrderType = null;
                }
                        
		        //fromDb
		        res.AddReturnedValue(
                        await context.AddOrUpdateAsync(model, model.Guid).ConfigureAwait(false), 
                        ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 272);

		        // RemoveDetAsync runs after the header write and before every child save below.
		        res.AddReturnedValue(
                        await RemoveDetAsync(item.Guid,token,tranName).ConfigureAwait(false), 
                        ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 274);

		        //save child

                if (item.ListCheck?.Any() ==true)
                {
                    // Each check is normalized before saving: it is flagged NeedSendCheckStatus,
                    // an empty debit moein falls back to the constant, and an UnDefined status
                    // becomes vosolshode.
                    foreach (var dr in item.ListCheck)
                    {
                        dr.ServerStatus =ServerStatusForClient.NeedSendCheckStatus;
                        if (dr.DebitMoeinGuid==Guid.Empty)
                            dr.DebitMoeinGuid =MoeinCoding.CLSMoein29976;
                        if (dr.Status==ENUMCheck.UnDefined)
                            dr.Status=ENUMCheck.vosolshode;
                    }

                    res.AddReturnedValue(
                            await _receptionCheckRepo.SaveAsync(item.ListCheck.ToList(),item.Guid,token,tranName).ConfigureAwait(false), 
                            ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 284);
                }

                // This list holds each incoming enteghal row plus a mirrored counter row, so three
                // inputs produce six rows to save.
                var lstEnteghatNew=new List<Sanad_DetBusiness>();
		        foreach (var enteghal in item.ListEnteghal ?? new List<Sanad_DetBusiness>())
		        {
                    // Each row must already belong to this reception by type and Guid, otherwise
                    // the save stops with an exception even though the header was already written
                    // above.
                    if (enteghal.AsType!=Document.Reception)
                        throw new Exception("asType is nul equal recepion");

                    if (enteghal.AsGuid!= item.Guid)
		                throw new Exception($"asGuid({ enteghal.AsGuid}) is nul equal recepion({item.Guid})");

		            lstEnteghatNew.Add(enteghal);

                    //for copy by source 
		            var model2 = await SanadDetMapper.Instance.MapAsync(ContextGuid,enteghal,
		                new Sanad_DetBusiness(ContextGuid, EnSystem.ProductDet, item.Guid, Document.Reception, enteghal.Ordinal),
		                tranName, token).ConfigureAwait(false);

		            // The mirror gets its own Guid and swaps the amounts, so an input with Debit
		            // 500 and Credit 0 yields a mirror with Debit 0 and Credit 500.
		            model2.Guid = Guid.NewGuid();
		            model2.Debit = enteghal.Credit;
		            model2.Credit = enteghal.Debit;

		            // The mirror takes the reception's moein and tafsil instead of the original
		            // row's, so the pair sits on opposite accounts.
		            await model2.SetMoeinGuidAsync(item.MoeinGuid, token, tranName).ConfigureAwait(false);
		            await model2.SetTafsilGuidAsync(item.TafsilGuid, tranName, token).ConfigureAwait(false);

		            // If both rows end up on the same moein and tafsil, the transfer would post to
		            // itself, so an ArgumentException with a translated message is thrown. A null
		            // tafsil counts as Guid.Empty in this comparison.
		            if (model2.MoeinGuid==enteghal.MoeinGuid && (model2.TafsilGuid??Guid.Empty)==(enteghal.TafsilGuid??Guid.Empty))
		                throw new ArgumentException(Utilities.GetTranslate("طرف حساب انتقال با طرف حساب برگه دریافت یکسان است."));

		            lstEnteghatNew.Add(model2);
		        }

		       

                // Previously stored enteghal rows for this reception are loaded, rows where
                // IsParent returns true are dropped, and each remaining row is removed by its own
                // Guid before the new list is saved.
                var enteghalSavings = await _receptionEnteghalRepo.GetAllAsync(item.Guid, Document.Reception,null,null, token,tranName).ConfigureAwait(false) ;
                if (enteghalSavings != null && enteghalSavings.Any())
		            enteghalSavings = enteghalSavings.Where(enteghalCSaving => !enteghalCSaving.IsParent()).ToList();

                if (enteghalSavings!=null && enteghalSavings.Any())
                {
                    foreach (var enteghalCSaving in enteghalSavings) 
                        res.AddReturnedValue(
                                await _receptionEnteghalRepo.RemoveRangeAsync(enteghalCSaving.Guid, Document.Reception, token,tranName).ConfigureAwait(false), 
                                ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 312);
                }
                // SaveRangeAsync is skipped when no enteghal rows were supplied, which leaves the
                // reception with none after the removals above.
                if(lstEnteghatNew.Count > 0)
                    res.AddReturnedValue(
                            await _receptionEnteghalRepo.SaveRangeAsync(lstEnteghatNew,token,tranName).ConfigureAwait(false), 
                            ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 314);


                // Bank and naghd lists are saved only when they contain items.
                if (item?.ListBank?.Any() == true)                    
                    res.AddReturnedValue(
                            await _receptionHavaleRepo.SaveAsync(item.ListBank?.ToList(), item.Guid, token,tranName).ConfigureAwait(false), 
                            ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 317);

                if (item?.ListNaghd?.Any() == true)
                    res.AddReturnedValue(
                            await _receptionNaghRepo.SaveAsync(item.ListNaghd?.ToList(), item.Guid, token,tranName).ConfigureAwait(false), 
                            ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 320);

		        // Existing relationships of this reception are removed before the first
		        // SaveChanges, and a fresh link is added afterwards if one exists.
		        res.AddReturnedValue(
                        await _relationShipRepo.RemoveRangeAsync(item.Guid,Document.Reception, token,tranName).ConfigureAwait(false), 
                        ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 322);

		        // Flushes the changes tracked by this context so far.
		        context.SaveChanges();

                // The linked sanad is pointed at this reception before saving, so it is stored
                // under this reception's Guid and type.
                var linkedSanadBusiness= await item.GetLinkedSanadAsync(token, tranName).ConfigureAwait(false);
		        if (linkedSanadBusiness!=null)
		        {
		            linkedSanadBusiness.SanadGuid = item.Guid;
		            linkedSanadBusiness.SanadType = Document.Reception;

                    res.AddReturnedValue(
                            await _relationShipRepo.SaveAsync(linkedSanadBusiness,token, tranName).ConfigureAwait(false), 
                            ReturnedState.Moderate, nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 329);

		            // The second SaveChanges covers work done after the first one.
		            context.SaveChanges();
                }
		    }
		    catch (OperationCanceledException)
		    {
		        // Cancellation passes through unchanged, without being logged or added to the
		        // result.
		        throw;
		    }
		    catch (Exception eror)
		    {
		        // Other failures are logged and recorded in the result, but because of the rethrow
		        // callers never receive that result.
		        WebErrorLog.Instance.StartLog(eror,$"","SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 336);
                res.AddReturnedValue(eror,$"","SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Reception\\ReceptionPersistenceRepositoryBase.cs", 337);
                throw;
		    }

            // Reached only when every step succeeded, and the result carries all the step outcomes
            // gathered along the way.
            return res;
        }
	}
}
