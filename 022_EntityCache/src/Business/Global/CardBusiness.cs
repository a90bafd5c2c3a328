/*
 * Extends the base card with display, persistence and default-building for cards whose targets are
 * kept as detail relations. Target text comes from GetTargetAsync. Its list overload resolves up
 * to two targets through the single-target overload and summarises the rest as a count. Title
 * caches that text once it is first resolved, filling it in the background and raising
 * PropertyChanged on the UI thread. SaveAsync runs the repository save under a process-wide
 * semaphore, inside its own transaction unless the caller passes one. GenerateWithDefualtsAsync
 * builds a new card from a product or product group and adds the target as a relation.
 */
using EntityCache.Core;
using EntityCache.DescriptionParser;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class CardBusiness : BaseCardBusiness, ICard
    {
        /// <summary>
        /// Declared with new, so it hides any inherited member of that name. UpdateTitleAsync
        /// raises only handlers attached to this declaration.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public EnCardTheme Theme { get; set; }
        public string ThemeString => Theme.GetDisplay();
        public string ToolTipMessage { get; set; }
        public byte[] Image { get; set; }
        public string BackColor { get; set; }
        /// <summary>
        /// Replaced each time a refresh starts. Cancelling the old one stops a refresh that is
        /// still in its delay or lookup.
        /// </summary>
        private CancellationTokenSource _fillTitleForDisplayToken;

        public CardBusiness(string contextGuid) : base(contextGuid)
        {
        }

        public string TypeString
        {
            get
            {
                try
                {
                    // The three target-based types show their display name; any other type shows
                    // the same fixed label. An exception is logged and gives "".
                    if (Type == EnCardType.محصول || Type == EnCardType.عادی || Type == EnCardType.گروه)
                    {
                        return Type.GetDisplay();
                    }
                    return "عملیات";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return "";
            }
        }

        private string _title = "";

        /// <summary>
        /// Once _title is non-empty it is returned with no lookup, so this instance never refreshes
        /// it again. While it is empty, each read cancels the pending refresh, starts a new one
        /// limited to 60 seconds (1000 * 60 ms), and returns "". A target that resolves to "" is
        /// therefore looked up again on every read.
        /// </summary>
        public string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(_title))
                {
                    return _title;
                }
                _fillTitleForDisplayToken?.Cancel();
                _fillTitleForDisplayToken = new CancellationTokenSource(1000 * 60);
                UpdateTitleAsync(_fillTitleForDisplayToken.Token);
                return _title;
            }
        }

        /// <summary>
        /// Only محصول cards get the description parser's List; every other type gets a new empty
        /// list on each read.
        /// </summary>
        public List<string> SuggestedItems
        {
            get
            {
                if (Type == EnCardType.محصول)
                {
                    return ProductDescParser.List;
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Types other than محصول, گروه and عادی return their display name with no lookup, and a
        /// null or empty list gives "". One or two targets are resolved in order and joined with ",
        /// "; with more, only the first two are looked up and the rest become a count.
        /// </summary>
        public static async Task<string> GetTargetAsync(string contextGuid, EnCardType type, List<Guid> targetGuidList, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                string result = "";
                if (type != EnCardType.محصول && type != EnCardType.گروه && type != EnCardType.عادی)
                {
                    result = type.GetDisplay();
                    return result;
                }
                if (targetGuidList?.Any() != true)
                {
                    return result;
                }
                if (targetGuidList?.Count <= 2)
                {
                    foreach (var targetGuid in targetGuidList)
                    {
                        result += await GetTargetAsync(contextGuid, type, targetGuid, system, token, tranName) + ", ";
                    }
                }
                else
                {

                    var firstGuid = targetGuidList[0];
                    var secondGuid = targetGuidList[1];
                    // Four targets A, B, C and D give "A, " followed by the format filled with B's
                    // text and 4 - 2 = 2.
                    result += await GetTargetAsync(contextGuid, type, firstGuid, system, token, tranName) + ", ";
                    result += string.Format("{0} و {1} داده دیگر", await GetTargetAsync(contextGuid, type, secondGuid, system, token, tranName), targetGuidList.Count - 2);
                }
                // Cuts the two characters of the last separator, so two targets give "A, B".
                if (result.EndsWith(", "))
                {
                    result = result.Substring(0, result.Length - 2);
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Resolves one target. Appending to "" turns a missing menu, product or group into ""
        /// rather than null, so this never returns null. Products are read as compact products with
        /// prices, for the given system and transaction.
        /// </summary>
        public static async Task<string> GetTargetAsync(string contextGuid, EnCardType type, Guid guid, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                string target = "";
                switch (type)
                {
                    case EnCardType.عادی:
                        var menu = await MenuBusiness.GetAsync(contextGuid, guid, token);
                        target += menu?.Title;
                        break;
                    case EnCardType.محصول:
                        var prd = await ProductCompactBusiness.GetAsync(contextGuid, guid, system, tranName: tranName, token: token, include_Prices: true);
                        target += prd?.Name;
                        break;
                    case EnCardType.گروه:
                        var grp = await PrdGroupBusiness.GetAsync(contextGuid, guid, token, tranName);
                        target += grp?.Name;
                        break;
                    default:
                        target += type.GetDisplay();
                        break;
                }
                return target;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Without tranName, the save opens a transaction named by a fresh Guid and settles it in
        /// finally. A caller's tranName is used as is and left to the caller. Exceptions are logged
        /// and returned in the result, not thrown. No validation runs before the repository save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "CardBusiness/SaveAsync", token: token))
                {
                    // A cancelled guard returns before any transaction begins, so finally settles
                    // nothing.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Card.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // HasError covers both the begin and save results at this point.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }
        /// <summary>
        /// Static with one slot and shared by all instances in every context, so saves go one at a
        /// time. A static initialiser runs before any instance exists, so this declaration placed
        /// after SaveAsync is still ready when SaveAsync uses it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public static Task<CardBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Card.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Waits a random 0 to 499 ms, then resolves the whole target list against EnSystem.Server.
        /// </summary>
        private async Task UpdateTitleAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(new Random().Next(500));
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }
                _title = await GetTargetAsync(ContextGuid, Type, TargetGuidList, EnSystem.Server, token);
                // The text is stored even when cancellation or disposal happens during the lookup;
                // this second check only keeps the event from being raised.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // The event follows every completed refresh, whether or not the text changed.
                // Without subscribers or a UI invoker, the title is kept but nothing is raised.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        try
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs(nameof(Title)));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public static Task<IEnumerable<CardBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // The repository is cast to INoGuidRepository<CardBusiness> to reach GetAllAsync; the
            // cast throws InvalidCastException if the repository does not implement that
            // interface.
            return ((INoGuidRepository<CardBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.Card).GetAllAsync(token, tranName);
        }
        /// <summary>
        /// Builds an unsaved card with fixed colour and font settings. Only محصول and گروه targets
        /// are looked up, and any other type keeps an empty name.
        /// </summary>
        public static async Task<CardBusiness> GenerateWithDefualtsAsync(string contextGuid, EnCardType type, Guid? priceTypeGuid, Guid? guid = null, Guid? targetGuid = null, CancellationToken token = default)
        {
            try
            {
                string name = "";
                string price = "";
                CardBusiness item = new CardBusiness(contextGuid)
                {
                    BackColor = "#dae1fe",
                    Modified = DateTime.Now,
                    Status = true,
                    Type = type,
                };
                if (targetGuid != null && targetGuid != Guid.Empty)
                {
                    switch (type)
                    {
                        case EnCardType.محصول:
                            var prd = await ProductCompactBusiness.GetAsync(contextGuid, targetGuid.Value, EnSystem.Server, token: token, include_Prices: true);
                            name = prd?.Name;
                            // A price is computed only when the product exists and a non-empty
                            // price type Guid was given.
                            if (prd != null && priceTypeGuid != null && priceTypeGuid != Guid.Empty)
                            {
                                price = (await prd.GetSellAsync(priceTypeGuid.Value)).ToString("N0");
                            }
                            if (string.IsNullOrEmpty(prd?.Pic))
                            {
                                item.Theme = EnCardTheme.براق;
                            }
                            else
                            {
                                item.Theme = EnCardTheme.عکس;
                                // Only active files of the product's فایل_محصول part count.
                                // SingleOrDefault throws if more than one matches, and the catch
                                // logs it and rethrows.
                                var file = (await FileInfoBusiness.GetAsync(contextGuid, prd.Guid, FileManagement_Parts.فایل_محصول, token))?.Where(q => q.Status).SingleOrDefault();
                                if (file != null)
                                {
                                    // Any non-zero CompressMode counts as compressed and is
                                    // GZip-decompressed.
                                    if (file.CompressMode != 0)
                                    {
                                        item.Image = await GZip.Decompress(file.FileContent);
                                    }
                                    else
                                    {
                                        item.Image = file.FileContent;
                                    }
                                }
                            }
                            break;
                        case EnCardType.گروه:
                            var grp = await PrdGroupBusiness.GetAsync(contextGuid, targetGuid.Value, token);
                            name = grp?.Name;
                            item.Theme = EnCardTheme.براق;
                            break;
                    }
                }
                // Set before the target is added, because the Guid overload of
                // AddToDetailListAsync copies the card's Guid into the new relation. Adding first
                // would give the relation an empty CardGuid.
                if (guid != null && guid != Guid.Empty)
                {
                    item.Guid = guid.Value;
                }
                if (targetGuid != null && targetGuid != Guid.Empty)
                {
                    // Adding also raises OnDetailChanged through the context's card business;
                    // failures there are logged, not thrown.
                    await item.AddToDetailListAsync(targetGuid.Value, token);
                }
                // Text1 always exists, even when name is empty, with 12 pt for گروه cards and 10
                // pt otherwise.
                item.Text1 = new CardAttribute
                {
                    Bold = true,
                    FontName = "B Titr",
                    FontSize = (type == EnCardType.گروه ? 12 : 10),
                    ForeColor = "#4949fd",
                    IsItalic = false,
                    Text = name,
                    TextAlign = ContentAlignment.MIDDLE_CENTER
                };
                // Text2 is added only when a price string was produced, which happens only for
                // محصول cards.
                if (!string.IsNullOrEmpty(price))
                {
                    item.Text2 = new CardAttribute
                    {
                        Bold = true,
                        FontName = "B Titr",
                        FontSize = 10,
                        ForeColor = "#4949fd",
                        IsItalic = false,
                        Text = price,
                        TextAlign = ContentAlignment.MIDDLE_CENTER
                    };
                }
                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
