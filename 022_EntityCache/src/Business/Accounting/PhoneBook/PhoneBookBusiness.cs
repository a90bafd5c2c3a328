/*
 * Models a phone book contact with its list of numbers and saves it through the context's cache
 * repository. AddDetailNumbersListAsync adds numbers, replacing any entry with the same Number and
 * subscribing to its OnDisposed. When a number is disposed, Number_OnDisposed drops it from the
 * list and raises OnItemDisposed. SaveAsync runs all saves through one static semaphore and opens
 * its own transaction when none is named. It then hands that transaction to TransactionDestiny
 * along with the error flag. Disposing the contact disposes each of its numbers.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.PhoneBook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters.Global;

namespace EntityCache.Business.Accounting.PhoneBook;
public class PhoneBookBusiness : Serializable<PhoneBookBusiness>, IPhoneBook, IHasContext
{
    public event Func<object, EventArgs, Task> OnItemDisposed;

    #region Implementation

    #region Prop 

    /// <summary>
    /// Created lazily. Null or disposed entries can remain here until the next read of NumbersList
    /// prunes them.
    /// </summary>
    private List<PhoneBookNumbersBusiness> _numberslst;

    private bool _isDisposed;
    public Guid Guid { get; set; }
    public string ContextGuid { get; set; }
    public Guid? TitleGuid { get; set; }
    public string Name { get; set; }
    public string Family { get; set; }
    public string Company { get; set; }
    public DateTime Date { get; set; }
    public string Description { get; set; }
    public DateTime Modified { get; set; }
    public bool Status { get; set; }
    public string Zip { get; set; }
    public string Address1 { get; set; }
    public string Address2 { get; set; }
    public EntityChangeSt ChangeStatus { get; set; }

    /// <summary>
    /// Every read removes null and disposed entries before returning, so reading the property
    /// changes the backing list. The object returned is that same list, not a copy.
    /// </summary>
    public IReadOnlyCollection<PhoneBookNumbersBusiness> NumbersList { get { _numberslst ??= []; _numberslst.RemoveAll(q => q is null || q.IsDisposed); return _numberslst; } }

    #endregion

    #region Constractor

    /// <summary>
    /// A new contact gets a fresh Guid, New change status and an active Status. Date is only set
    /// later, in SaveAsync.
    /// </summary>
    public PhoneBookBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
        Guid = Guid.NewGuid();
        ChangeStatus = EntityChangeSt.New;
        Status = true;
    }
    #endregion

    #region DataManaging



    /// <summary>
    /// Duplicates are matched by Number, so adding two objects with number 5550 keeps only the
    /// later one. The replaced object is removed from the list without being disposed.
    /// </summary>
    public Task AddDetailNumbersListAsync(PhoneBookNumbersBusiness det)
    {
        using var jm = new JaegerMonitor();
        if (det is null)
            return Task.CompletedTask;
        try
        {
            _numberslst ??= [];

            var sameItem = _numberslst?.FirstOrDefault(q => q.Number == det.Number);
            if (sameItem is not null)
                _numberslst.Remove(sameItem);

            det.OnDisposed += Number_OnDisposed;
            // MasterGuid is overwritten with this contact's Guid, so a number built for another
            // master is attached here.
            det.MasterGuid = Guid;
            _numberslst.Add(det);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }



    /// <summary>
    /// Numbers of zero or below are ignored. If two entries share the number, SingleOrDefault
    /// throws; the exception is logged and nothing is removed. The removed item is not disposed.
    /// </summary>
    public Task RemoveDetailNumbersListAsync(long number)
    {
        if (number <= 0) return Task.CompletedTask;
        try
        {
            var deleteItem = _numberslst?.SingleOrDefault(q => q.Number == number);
            if (deleteItem is null)
                return Task.CompletedTask;
            _numberslst.Remove(deleteItem);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }

    #endregion

    #region Dispose

    public override void Dispose()
    {
        try
        {
            // Setting the flag first means a child's OnDisposed callback during the loop cannot
            // start a second disposal of this contact.
            if (_isDisposed)
                return;
            _isDisposed = true;

            // Each child Dispose raises OnDisposed back into Number_OnDisposed, which edits
            // _numberslst. The loop walks a snapshot, so those edits do not disturb it.
            if (NumbersList?.Any() == true)
            {
                foreach (var det in NumbersList.ToList())
                {
                    det?.Dispose();
                }
            }
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #region Handling Events

    /// <summary>
    /// Runs when a child number is disposed. It disposes entries that are null or equal to sender;
    /// the sender itself returns at once through its own flag. It then removes those entries and
    /// notifies this contact's listeners. Unlike the other methods, it rethrows after logging.
    /// </summary>
    private Task Number_OnDisposed(object sender, EventArgs e)
    {
        using var jm = new JaegerMonitor();
        try
        {
            if (_numberslst?.ToList()?.Any() == true)
            {
                var lst = _numberslst?.ToList().Where(p => p is null || p == sender).ToList() ?? [];
                foreach (var db in lst)
                {
                    db?.Dispose();
                }
            }

            _numberslst?.RemoveAll(p => p is null || p == sender);

            OnItemDisposed?.RaiseEvent(this, new EventArgs());
            return Task.CompletedTask;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    #endregion

    #endregion

    #region Static Cntrol

    /// <summary>
    /// Delegates to the cache repository of the given context.
    /// </summary>
    public static Task<IEnumerable<PhoneBookReportBusiness>> GetAllAsync(string contextGuid, PhoneBookFilter filter, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.PhoneBook.GetAllAsync(filter, token, tranName);

    #endregion


    #region Write

    /// <summary>
    /// Static, so every PhoneBookBusiness save in the process runs one at a time, across all
    /// contexts.
    /// </summary>
    private static readonly SemaphoreSlim _databaseSemaphore = new(1, 1);
    public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, string tranName = "")
    {
        // An empty tranName means this call owns the transaction: it makes up a name, begins the
        // transaction and finishes it in the finally block. A caller that passes a name keeps
        // control of its own transaction.
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();

        var res = new ReturnedSaveFuncInfo();
        var transactionHasBeenCreated = false;
        try
        {
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $"{nameof(PhoneBookBusiness)}/{nameof(SaveAsync)}", 60000, token).ConfigureAwait(false))
            {
                // Returning here leaves transactionHasBeenCreated false, so the finally block does
                // not touch a transaction.
                if (dis.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                transactionHasBeenCreated = true;

                // Only new records get their Date stamped, so an edit keeps the original date.
                if (ChangeStatus == EntityChangeSt.New)
                    Date = DateTime.Now;

                res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.PhoneBook.SaveAsync(this, token, tranName).ConfigureAwait(false));


            }
        }
        catch (OperationCanceledException ex)
        {
            res.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        finally
        {
            // The finally block also runs on the early return after failed validation. That
            // transaction is still closed, with res.HasError passed as its outcome flag.
            if (autoTran && transactionHasBeenCreated)
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
        }
        return res;
    }


    /// <summary>
    /// Returns an empty result, so validation never blocks a save.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
    {
        var res = new ReturnedSaveFuncInfo();


        return res;
    }


    #endregion


    #region Get Data

    public static Task<PhoneBookBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
    => ClsCache.GetCache(contextGuid).CacheRepository.PhoneBook.GetAsync(guid, token, tranName);

    #endregion
    #endregion
}

public class PhoneBookNumbersBusiness : Serializable<PhoneBookNumbersBusiness>, IHasContext, IPhoneBookNumbers
{
    private bool _isDisposed;
    public event Func<object, EventArgs, Task> OnDisposed;

    public Guid MasterGuid { get; set; }
    public string Title { get; set; }
    public long Number { get; set; }
    public string ContextGuid { get; set; }
    private PhoneBookNumbersBusiness() { }

    /// <summary>
    /// Acts as the factory because the constructor is private. A null master throws
    /// NullReferenceException. The new number is not put into the master's list;
    /// AddDetailNumbersListAsync does that.
    /// </summary>
    public static Task<PhoneBookNumbersBusiness> GetFactoryAsync(string contextGuid, PhoneBookBusiness master, CancellationToken token = default)
    {
        using var jm = new JaegerMonitor();
        var det = new PhoneBookNumbersBusiness();
        if (master is null)
            throw new NullReferenceException(nameof(master));
        try
        {
            det.ContextGuid = contextGuid;
            det.MasterGuid = master.Guid;

        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
        return Task.FromResult(det);
    }

    /// <summary>
    /// Raises OnDisposed only on the first call, which lets the owning PhoneBookBusiness drop this
    /// number from its list.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            OnDisposed?.RaiseEvent(this, new EventArgs());
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
}
