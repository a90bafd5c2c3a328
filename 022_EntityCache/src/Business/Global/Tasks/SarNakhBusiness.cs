/*
 * SarNakhBusiness holds one record (name, company, cashier, status) with two child lists:
 * locations keyed by Ordinal and numbers keyed by Number. It saves the record through the cache
 * repository of its context. GenerateDefaultAsync builds a new record with a fresh Guid and a
 * status id. Children are attached through the AddDetail methods, which stamp each child with this
 * record's Guid and subscribe to its OnDisposed, so a disposed child drops out of its list and
 * OnItemDisposed fires. SaveAsync runs one save at a time for the whole process, opens its own
 * transaction when the caller passes none, validates, then stores. Dispose disposes every child,
 * which in turn runs those removal handlers.
 */
using EntityCache.Business.Global.Tasks.SarNakh;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using PacketParser.Entities.MetaData;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global.Tasks
{
    public class SarNakhBusiness : Serializable<SarNakhBusiness>, ISarNakh, IHasContext, IHasSanadStatusReport
    {
        /// <summary>
        /// Created lazily, so it stays null until the LocationList getter or
        /// AddDetailLocationListAsync runs; that is why the other methods reach it through ?..
        /// </summary>
        private  List<SarNakhLocationBusiness> _locationlst;
        public IReadOnlyCollection<SarNakhLocationBusiness> LocationList
        {
            get
            {
                if (_locationlst == null)
                {
                    _locationlst = new List<SarNakhLocationBusiness>();
                }

                // Every read prunes null and disposed entries from the list. The caller then gets
                // the live list itself, typed as read-only, not a copy.
                _locationlst.RemoveAll(q => q == null || q.IsDisposed);
                return _locationlst;
            }
        }

        private  List<SarNakhNumbersBusiness> _numberslst;
        public IReadOnlyCollection<SarNakhNumbersBusiness> NumbersList
        {
            get
            {
                if (_numberslst == null)
                {
                    _numberslst = new List<SarNakhNumbersBusiness>();
                }

                // Same pruning as LocationList: each read drops null and disposed numbers before
                // the live list is returned.
                _numberslst.RemoveAll(q => q == null || q.IsDisposed);
                return _numberslst;
            }
        }

        /// <summary>
        /// Set on the first Dispose, so later calls return at once and children are disposed only
        /// once.
        /// </summary>
        private bool _isDisposed;

        #region properties

        public Guid Guid { get; set; }

        public string ContextGuid { get; set; }
        public string Company { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid CashierGuid { get; set; }


        public SarNakhMetaData MetaData { get; set; }
        public short StatusId { get; set; }

        public Guid? IntroductionGuid { get; set; }
        public DateTime CreationDate { get; set; }

        public EntityChangeSt ChangeStatus { get; set; }


        public Document AsType => Document.SarNakh;


        #endregion

        public SarNakhBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// ApplySanadStatusIdAsync first sets StatusId for the given system. If that leaves it at
        /// zero or below, the status report for ParentDefaults.SarNakh.Start is used instead.
        /// CashierGuid comes from the current cashier of the context. Any exception is logged and
        /// rethrown.
        /// </summary>
        public static async Task<SarNakhBusiness> GenerateDefaultAsync(string contextGuid, EnSystem system, CancellationToken token =default, string tranName = "")
        {
            try
            {
                var item = new SarNakhBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Status = true,
                    Modified = DateTime.Now,
                    CreationDate = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    CashierGuid = Accounting.CashierBusiness.GetCurrentCashierGuid(contextGuid),
                };

                await EntityCache.Business.Report.SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid, item, system, token, tranName);

                if (item.StatusId <= 0)
                {
                    var tmp = await EntityCache.Business.Report.SanadStatusReportBusiness.GetAsync(contextGuid, ParentDefaults.SarNakh.Start, token, tranName);
                    // A missing report leaves StatusId at 0.
                    item.StatusId = (short)(tmp?.Id ?? 0);
                }

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. A null det is ignored. An entry with
        /// the same Ordinal is replaced: with ordinals 1 and 3 in the list, adding a new 3 removes
        /// the old 3 and appends the new one at the end. Errors are logged and swallowed.
        /// </summary>
        public Task AddDetailLocationListAsync(SarNakhLocationBusiness det)
        {
            using var _ = new JaegerMonitor();
            if (det == null)
                return Task.CompletedTask;

            try
            {
                if (_locationlst == null)
                {
                    _locationlst = new List<SarNakhLocationBusiness>();
                }

                var dd = _locationlst?.FirstOrDefault(q => q.Ordinal == det.Ordinal);
                if (dd != null)
                {
                    // The replaced entry is only taken out of the list, not disposed.
                    _locationlst.Remove(dd);
                }

                
                // Later disposing det calls Location_OnDisposed, which removes it from this list.
                det.OnDisposed += Location_OnDisposed;
                // Overwrites whatever master Guid det carried, so the child always points at this
                // record.
                det.SarNakhGuid = Guid;
                _locationlst.Add(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Same replace-or-add rule as locations, keyed on Number with a case-sensitive string ==.
        /// A null det is ignored, and errors are logged and swallowed.
        /// </summary>
        public Task AddDetailNumbersListAsync(SarNakhNumbersBusiness det)
        {
            using var _ = new JaegerMonitor();
            if (det == null)
                return Task.CompletedTask;

            try
            {
                if (_numberslst == null)
                {
                    _numberslst = new List<SarNakhNumbersBusiness>();
                }

                var dd = _numberslst?.FirstOrDefault(q => q.Number == det.Number);
                if (dd != null)
                {
                    _numberslst.Remove(dd);
                }

                
                det.OnDisposed += Number_OnDisposed;
                det.SarNakhGuid = Guid;
                _numberslst.Add(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// If two entries share the ordinal, SingleOrDefault throws; the exception is logged and
        /// nothing is removed. A removed entry is not disposed.
        /// </summary>
        public Task RemoveDetailLocationListAsync(int ordinal)
        {
            try
            {
                var item = _locationlst?.SingleOrDefault(q => q.Ordinal == ordinal);
                if (item == null)
                    return Task.CompletedTask;
                _locationlst.Remove(item);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A null or empty number is ignored. As with locations, a duplicate Number makes
        /// SingleOrDefault throw, which is logged, and nothing is removed.
        /// </summary>
        public Task RemoveDetailNumbersListAsync(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return Task.CompletedTask;
            }
            
            try
            {
                var item = _numberslst?.SingleOrDefault(q => q.Number == number);
                if (item == null)
                    return Task.CompletedTask;
                _numberslst.Remove(item);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The children are disposed over ToList copies. Each child's Dispose raises OnDisposed,
        /// and the handler then removes that child from the underlying list, which would break
        /// enumeration of the live list. Each such disposal also raises OnItemDisposed on this
        /// record. Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                if (NumbersList?.Any() == true)
                {
                    foreach (var i in NumbersList.ToList())
                    {
                        i?.Dispose();
                    }
                }

                if (LocationList?.Any() == true)
                {
                    foreach (var i in LocationList.ToList())
                    {
                        i?.Dispose();
                    }
                }




                
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #region Events

        /// <summary>
        /// Raised once for every child disposal handled by Location_OnDisposed or
        /// Number_OnDisposed.
        /// </summary>
        public event Func<object, EventArgs, Task> OnItemDisposed;


        /// <summary>
        /// Disposes the entries that are null or are the sender, then removes them and raises
        /// OnItemDisposed. Errors are logged and rethrown to the raiser.
        /// </summary>
        private Task Location_OnDisposed(object sender, EventArgs e)
        {
            using var _ = new JaegerMonitor();
            try
            {
                if (_locationlst?.ToList()?.Any() == true)
                {
                    // Calling Dispose on the sender returns at once, because the child sets its
                    // disposed flag before raising OnDisposed.
                    foreach (var mm in _locationlst?.ToList().Where(p => p == null || p == sender)?
                        .ToList() ?? new List<SarNakhLocationBusiness>())
                    {
                        mm?.Dispose();
                    }
                }

                _locationlst?.RemoveAll(p => p == null || p == sender);
                if (OnItemDisposed != null)
                    OnItemDisposed.RaiseEvent(this, new EventArgs());

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Same as Location_OnDisposed for the numbers list: dispose the matching entries, remove
        /// them, then raise OnItemDisposed.
        /// </summary>
        private Task Number_OnDisposed(object sender, EventArgs e)
        {
            using var _ = new JaegerMonitor();
            try
            {
                if (_numberslst?.ToList()?.Any() == true)
                {
                    foreach (var mm in _numberslst?.ToList().Where(p => p == null || p == sender)?
                        .ToList() ?? new List<SarNakhNumbersBusiness>())
                    {
                        mm?.Dispose();
                    }
                }

                _numberslst?.RemoveAll(p => p == null || p == sender);
                if (OnItemDisposed != null)
                    OnItemDisposed.RaiseEvent(this, new EventArgs());

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Returns the highest Ordinal plus one, or 1 when the list is null or empty. For example,
        /// ordinals 1, 2 and 5 give 6.
        /// </summary>
        public int GetNextOrdinal()
        {
            try
            {
                return _locationlst?.Any() == true ? (_locationlst?.Max(p => p.Ordinal) ?? -1) + 1 : 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }
        #endregion

        /// <summary>
        /// These static queries delegate straight to the ISarNakh repository of the context's
        /// cache.
        /// </summary>
        public static Task<IEnumerable<SarNakhReportBusiness>> GetAllAsync(string contextGuid, SarNakhFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetAllAsync(filter, token, tranName);
        }


        public static Task<List<string>> GetStateListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetStateListAsync(token, tranName);
        }

        public static Task<List<string>> GetCityListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetCityListAsync(token, tranName);
        }

        /// <summary>
        /// A count of 1 with a static field lets only one SaveAsync run at a time across all
        /// instances, whatever their context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token =default, string tranName = "")
        {
            // An empty tranName means this call owns the transaction, named with a fresh Guid.
            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                // The using scope ends with the try block, so the semaphore is released before the
                // finally block ends the transaction.
                using var dis = await _databaseSemaphore.GaurdAsync(true, "SarNakhBusiness/SaveAsync", 60000, token);

                // Returning here leaves transactionHasBeenCreated false, so finally does not touch
                // any transaction.
                if (dis.Token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                }

                // This is set even when the caller supplied tranName, but finally also requires
                // autoTran, so a caller's transaction is never ended here.
                transactionHasBeenCreated = true;

                // Validation can also set IntroductionGuid to null before the repository save.
                res.AddReturnedValue(await CheckValidationAsync(token, tranName));
                
                if (res.HasError)
                {
                    return res;
                }

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISarNakh.SaveAsync(this, token: token, tranName: tranName));
            }
            catch (OperationCanceledException ocex)
            {
                res.AddReturnedValue(ocex);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // Ends the owned transaction, passing whether any error was collected, and
                    // merges its result into res.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
                }
            }

            return res;
        }



        /// <summary>
        /// Only FullName is required. A null or empty FullName adds an error, which stops
        /// SaveAsync. IntroductionGuid is normalized: Guid.Empty becomes null, so the empty value
        /// is not stored as a real reference.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token =default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
               

                if (string.IsNullOrEmpty(FullName))
                {
                    await res.AddErrorAsync("لطفا نام و نام خانوادگی را وارد نمایید");
                }


                if ((IntroductionGuid ?? Guid.Empty) == Guid.Empty)
                {
                    IntroductionGuid = null;
                }

 
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            return res;
        }


        public static Task<SarNakhBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetAsync(guid, token, tranName) ;
        }

        /// <summary>
        /// Always yields 0, ignoring statusId and storage; SetId2 below stores nothing.
        /// </summary>
        public Task<int> NextId2Async(short? statusId, CancellationToken token = default, string tranName = "")
        {
            return Task.FromResult(0) ;
        }

        public void SetId2(int value, CancellationToken token)
        {
        }
    }
}
