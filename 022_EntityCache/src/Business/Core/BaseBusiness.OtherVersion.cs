/*
 * Runs a delivery save through the repository that a subclass supplies, one save at a time per
 * closed generic type. When the caller passes no transaction name, the save runs inside a
 * transaction that this method opens and resolves. SetDeliveryAsync waits on the static semaphore,
 * fetches the repository, begins the transaction if needed and then forwards the delivery.
 * Failures are folded into the returned ReturnedSaveFuncInfo instead of thrown, and the finally
 * block hands the owned transaction to ClsCache.TransactionDestiny before releasing the semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.LinkSearch;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Core
{
    public abstract class BaseBusiness<T> : PacketParser.Entities.Serializable<T>, IHasContext, IEditableDelivery, IHasChangeStatus
    {
        /// <summary>
        /// Static fields in a generic class are per closed type, so each BaseBusiness&lt;T&gt; has
        /// its own semaphore; the initial count of 1 lets only one save of a given T run at once.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 20);

        public abstract string ContextGuid { get; set; }
        public abstract IDatabaseManager DatabaseManager { get; }
        public abstract IEditableDelivery GetRepository();
        public virtual EntityChangeSt ChangeStatus { get; set; }

        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // An empty name means this call owns the transaction: it generates a name, begins it
            // and resolves it in finally; a non-empty name joins the caller's transaction, which
            // is left for the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo { };
            // Step marker attached to a cancellation, e.g. a cancel during the repository save is
            // recorded as "#Line_4".
            var lin = 0;
            // Lets finally release a slot only if WaitAsync actually completed.
            var semaphoreHasBeenTaken = false;

            try
            {
                await _semaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                var repo = GetRepository();
                lin = 1;
                if (repo is null)
                {
                    throw new NullReferenceException("repo is null!!");
                }

                lin = 2;

                if (autoTran)
                {
                    lin = 3;
                    ret.AddReturnedValue(await DatabaseManager.BeginTransactionAsync(tranName, tag: $"BaseBusiness_{repo.GetType()}"));

                }
                lin = 4;

                ret.AddReturnedValue(await GetRepository().SetDeliveryAsync(del, token, tryCount: tryCount, tranName: tranName));


            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, "#Line_" + lin);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "RepositoryType:" + GetRepository().GetType().ToString());
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }

                if (semaphoreHasBeenTaken)
                {
                    _semaphore.Release();
                }
            }

            return ret;
        }
    }
}
