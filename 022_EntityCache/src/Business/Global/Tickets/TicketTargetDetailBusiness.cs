/*
 * A ticket target detail points at a cashier or a person through TargetGuid and TargetType, and it
 * resolves a display name for that target lazily. Reading TargetName while it is empty starts a
 * background lookup and returns the empty text at once. When the lookup finds a name, it raises
 * PropertyChanged for TargetName on the UI thread so bindings read the name again. A static
 * semaphore makes lookups from all details run one at a time.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Entities.Interfaces.Global.Tickets;
using Serilog;

namespace EntityCache.Business.Global.Tickets;

public class TicketTargetDetailBusiness : Serializable<TicketTargetDetailBusiness>, ITicketTargetDetail
{
    /// <summary>
    /// Static, so name lookups across every detail instance are serialized.
    /// </summary>
    private static SemaphoreSlim _itemSemaphore = new(1, 1);
    /// <summary>
    /// Source of the most recent lookup. Each empty read of TargetName cancels it and replaces it
    /// with a new source that times out after one minute.
    /// </summary>
    private CancellationTokenSource _getTargetToken;
    private TafsilBusiness _tafsilItem;
    private CashierBusiness _cashierItem;
    #region Constructor

    public TicketTargetDetailBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// Hides the inherited PropertyChanged event, so only handlers on this declaration receive the
    /// TargetName notification.
    /// </summary>
    public new event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// اطلاعات موجود در این قسمت 
    /// </summary>
    /// <returns></returns>
    private async Task GetTargetAsync(CancellationToken token)
    {
        var semaphoreHasBeenTaken = false;
        try
        {
            //----------------
            await _itemSemaphore.WaitAsync();
            semaphoreHasBeenTaken = true;
            //----------------
            if (token.IsCancellationRequested)
            {
                return;
            }
            //----------------
            switch (TargetType)
            {
                // Only Cashier and Person targets are resolved; any other TargetType leaves the
                // name empty.
                case TicketTargetEnum.Cashier:
                    // An item loaded by an earlier lookup ends this one early, and the finally
                    // block still runs.
                    if (_cashierItem != null)
                    {
                        return;
                    }
                    _cashierItem = await CashierBusiness.GetAsync(ContextGuid, TargetGuid, token);
                    // A missing record gives an empty name, so the next read of TargetName starts
                    // another lookup.
                    _targetName = _cashierItem?.Name ?? "";
                    break;
                case TicketTargetEnum.Person:
                    if (_tafsilItem != null)
                    {
                        return;
                    }
                    _tafsilItem = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, TargetGuid, token: token);
                    _targetName = _tafsilItem?.Name ?? "";
                    break;
            }

            //----------------
        }
        catch (OperationCanceledException)
        {
        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        finally
        {
            if (semaphoreHasBeenTaken)
            {
                //----------------
                _itemSemaphore.Release();//☻Release
                //----------------
            }
            // The notification is skipped when nobody listens, no UI invoker is registered, the
            // detail is disposed or no name was found. Otherwise it is sent, including after the
            // early returns.
            if (PropertyChanged != null && UiInvokerHolder.Instance != null && !IsDisposed && !string.IsNullOrEmpty(_targetName))
            {
                UiInvokerHolder.Instance.RunOnUiThread(() =>
                {
                    try
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TargetName)));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
        }
    }
    #endregion

    #region Property

    /// <summary>
    /// این کلید حاوی یک کلید خارجی به قطعه است
    /// </summary>
    public Guid MasterGuid { get; set; }

    /// <summary>
    /// شناسه انتخاب شده از بین 
    /// 1. حسابهای واسط بانکی
    /// 2. اشخاص 
    /// 3. پیام های پیش فرض
    /// 
    /// </summary>
    public Guid TargetGuid { get; set; }
    public TicketTargetEnum TargetType { get; set; }
    public string TargetTypeForDisplay => TargetType.GetDisplay();

    private string _targetName = "";

    public string TargetName
    {
        get
        {
            // For example, the first read of a Cashier detail returns an empty string while the
            // lookup runs. Once the lookup stores the cashier's name and raises PropertyChanged,
            // the next read returns that name without starting a new lookup.
            if (!string.IsNullOrEmpty(_targetName))
            {
                return _targetName;
            }

            _getTargetToken?.Cancel();
            _getTargetToken = new CancellationTokenSource(TimeoutConcatInfo.TimeOut1Minute);
            var token = _getTargetToken.Token;
            // The task is not awaited, so the getter never blocks on the lookup.
            var ttd = Task.Run(() => GetTargetAsync(token));
            return _targetName;
        }
    }


    public string ContextGuid { get; set; }

    [JsonIgnore]
    public bool IsChecked { get; set; }
    #endregion
}
