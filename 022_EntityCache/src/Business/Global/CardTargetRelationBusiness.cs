/*
 * Wraps the link between a card and a target for display, and exposes a Title that is filled in
 * lazily. The first read of an empty Title starts a background lookup and returns the empty value
 * at once. The lookup loads the card through CardBusiness, resolves the target's title for the
 * accounting system and stores it. It then raises PropertyChanged for Title on the UI thread so
 * that a bound view reads the property again. Each new read while the title is still empty cancels
 * the lookup already in flight and starts a fresh one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Utilities;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Enums;
using Serilog;

namespace EntityCache.Business.Global;

public class CardTargetRelationBusiness : Serializable<CardTargetRelationBusiness>, ICardTargetRelation
{
    public event Func<object, EventArgs, Task> OnDisposed;
    
    public Guid CardGuid { get; set; }
    public Guid TargetGuid { get; set; }

    private string _title = "";

    public string Title
    {
        get
        {
            if (!string.IsNullOrEmpty(_title))
                return _title;
            // Cancelling the earlier source means only the latest lookup can pass its cancellation
            // checks. The new source cancels itself after 60 * 1000 ms, that is 60 seconds.
            _fillTitleForDisplayToken?.Cancel();
            _fillTitleForDisplayToken = new CancellationTokenSource(60 * 1000);
            var token = _fillTitleForDisplayToken.Token;
            // This call is not awaited: the getter returns the current, still empty value, and the
            // task fills _title later.
            UpdateTitleAsync(token);
            return _title;
        }
    }

    private CancellationTokenSource _fillTitleForDisplayToken;

    private async Task UpdateTitleAsync(CancellationToken token)
    {
        try
        {
            // Next(500) gives a wait of 0 to 499 ms before the lookup begins.
            await Task.Delay(new Random().Next(500));
            if (token.IsCancellationRequested || IsDisposed)
                return;
            _title = await GetTargetAsync(ContextGuid, EnSystem.Accounting, token);
            // No notice for an empty title: the re-read would only start the same lookup again.
            if (token.IsCancellationRequested || IsDisposed || string.IsNullOrEmpty(_title))
                return;
            if (PropertyChanged != null)
            {
                // Without a registered UI invoker no notification is raised, but _title is already
                // set, so the next read returns it directly.
                if (UiInvokerHolder.Instance == null)
                    return;
                UiInvokerHolder.Instance.RunOnUiThread(() =>
                {
                    try
                    {
                        PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Title"));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task<string> GetTargetAsync(string contextGuid, EnSystem system, CancellationToken token = default,
        string tranName = "")
    {
        try
        {
            var title = "";
            var card = await CardBusiness.GetAsync(contextGuid, CardGuid, token, tranName);
            // A missing card yields an empty title, so the next Title read starts another lookup.
            if (card == null)
                return title;
            title = await CardBusiness.GetTargetAsync(contextGuid, card.Type, TargetGuid, system, token, tranName);
            return title;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // The exception is rethrown after logging, so the catch in UpdateTitleAsync logs it a
            // second time.
            throw;
        }
    }

    public string ContextGuid { get; set; }

    public byte[] DeleteImage
    {
        get => ImageResourceManager.OrderDeleteImage;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public CardTargetRelationBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }
}
