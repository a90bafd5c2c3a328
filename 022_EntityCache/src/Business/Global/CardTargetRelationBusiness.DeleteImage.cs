/*
 * Relates a card to a target and lazily works out a display title for it. The first read of an
 * empty Title starts a background lookup that tries, in order, the card's target text, a compact
 * product name and a product group name. Once a title is found, PropertyChanged is raised for
 * Title on the UI thread. Each new lookup cancels the previous one through a shared
 * CancellationTokenSource, which also times out by itself after 60000 ms.
 */
using EntityCache.Utilities;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class CardTargetRelationBusiness : Serializable<CardTargetRelationBusiness>, ICardTargetRelation, IHasContext, INotifyPropertyChanged
    {
        public event Func<object, EventArgs, Task> OnDisposed;
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid CardGuid { get; set; }
        public Guid TargetGuid { get; set; }
        public string Title 
        {
            get
            {
                // Every read while the title is still empty starts a new lookup and cancels the
                // pending one, so only the latest lookup can notify.
                if (string.IsNullOrEmpty(_title))
                {
                    _fillTitleForDisplayToken?.Cancel();
                    _fillTitleForDisplayToken = new System.Threading.CancellationTokenSource(60000);
                    var token = _fillTitleForDisplayToken.Token;

                    // The getter does not wait, so the first read returns the empty title and a
                    // binding picks up the result when PropertyChanged fires.
                    _ = UpdateTitleAsync(token); // intentionally fire-and-forget
                }

                return _title;
            }
        }
        private string _title = "";
        System.Threading.CancellationTokenSource _fillTitleForDisplayToken;

        private async Task UpdateTitleAsync(System.Threading.CancellationToken token)
        {
            try
            {
                // Next(500) gives a delay of 0 to 499 ms, and cancellation is checked after it, so
                // a burst of reads leaves only the last lookup running.
                await Task.Delay((new Random()).Next(500))
                    .ConfigureAwait(false);

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // GetTargetAsync logs and rethrows any exception; the outer catch then logs it
                // again, and the title keeps whatever it held.
                var newTitle = await GetTargetAsync(ContextGuid, EnSystem.Mobile, token).ConfigureAwait(false);
                _title = newTitle;

                if (string.IsNullOrEmpty(_title))
                {
                    // This is the first fallback, used when the card yields no target text.
                    var product = await ProductCompactBusiness.GetAsync(ContextGuid, this.TargetGuid, EnSystem.Mobile).ConfigureAwait(false);
                    _title = product?.Name;
                }

                if (string.IsNullOrEmpty(_title))
                {
                    var proDivision = await PrdGroupBusiness.GetAsync(ContextGuid, TargetGuid).ConfigureAwait(false);
                    _title = proDivision?.Name;
                }

                // _title may already be set even if the lookup was cancelled. Only the
                // notification is skipped; so it is when no title was found, as the re-read would
                // only start the same lookup again.
                if (token.IsCancellationRequested || IsDisposed || string.IsNullOrEmpty(_title))
                {
                    return;
                }

                // Handlers run on the UI thread, and any exception they throw is logged there
                // instead of reaching the lookup.
                if (this.PropertyChanged != null)
                {
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        try
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs(nameof(Title)));
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }, "UpdateTitleAsync");
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Loads the card first and returns an empty string if there is none; otherwise the card's
        /// Type selects how CardBusiness resolves TargetGuid into text.
        /// </summary>
        private async Task<string> GetTargetAsync(string contextGuid, EnSystem system, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                string target = "";
                var cardInfo = await CardBusiness.GetAsync(contextGuid, CardGuid, token, tranName).ConfigureAwait(false);
                if (cardInfo == null)
                {
                    return target;
                }
                target = await CardBusiness.GetTargetAsync(contextGuid, cardInfo.Type, TargetGuid, system, token, tranName).ConfigureAwait(false);
                return target;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public byte[] DeleteImage => ImageResourceManager.OrderDeleteImage;

        public string ContextGuid{ get; set; }
        public CardTargetRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
