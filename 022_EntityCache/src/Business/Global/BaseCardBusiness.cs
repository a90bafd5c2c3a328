/*
 * Defines a card that points at one target stored as text in Target, the attributes that render
 * its lines, and CardBusiness, which adds display, persistence and default-building. Target text
 * comes from GetTargetAsync, which resolves a menu, product or product group through the cache
 * named by ContextGuid. Title refreshes in the background: each read starts a delayed lookup, and
 * a changed result raises PropertyChanged on the UI thread. SaveAsync validates the card, takes a
 * process-wide semaphore and runs the repository save inside its own transaction unless the caller
 * passes one. GenerateWithDefualtsAsync builds a new card with preset colours, fonts, theme, image
 * and price.
 */
using EntityCache.DescriptionParser;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using Serilog;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Global
{
    public class BaseCardBusiness : Serializable<BaseCardBusiness>, IHasContext
    {
        public CardAttribute Text1 { get; set; }
        public CardAttribute Text2 { get; set; }
        public CardAttribute Text3 { get; set; }
        public CardAttribute Text4 { get; set; }
        public EnCardType Type { get; set; }
        public string Target { get; set; }
        /// <summary>
        /// Parses Target on every read. Null, empty or unparsable text gives Guid.Empty, so callers
        /// never see a parse exception.
        /// </summary>
        public System.Guid TargetGuid
        {
            get
            {
                if (string.IsNullOrEmpty(Target))
                {
                    return System.Guid.Empty;
                }

                if (!System.Guid.TryParse(Target, out _))
                {
                    return System.Guid.Empty;
                }
                return System.Guid.Parse(Target);
            }
        }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Each GetTextNAsync renders one attribute for the card's single target. A null attribute
        /// throws NullReferenceException, and CheckValidationAsync sets any attribute with empty
        /// Text to null.
        /// </summary>
        public Task<string> GetText1Async()
        {
            return Text1.GetTextStringAsync(ContextGuid, Type, TargetGuid);
        }
        public Task<string> GetText2Async()
        {
            return Text2.GetTextStringAsync(ContextGuid, Type, TargetGuid);
        }
        public Task<string> GetText3Async()
        {
            return Text3.GetTextStringAsync(ContextGuid, Type, TargetGuid);
        }
        public Task<string> GetText4Async()
        {
            return Text4.GetTextStringAsync(ContextGuid, Type, TargetGuid);
        }

        public BaseCardBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
    public class CardAttribute
    {
        public string Text { get; set; }
        public string ForeColor { get; set; }
        public bool IsItalic { get; set; }
        public bool Bold { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ContentAlignment TextAlign { get; set; }
        /// <summary>
        /// Resolves one line by card type. Menu gives the menu title, or "" when the menu is
        /// missing. Product gives the description parser's string built from the product and Text,
        /// or "" when the product is missing. PrdGroup gives the group name, which is null when the
        /// group is missing. Any other type gives its display name. Text matters only for products.
        /// </summary>
        public async Task<string> GetTextStringAsync(string contextGuid, EnCardType _type, System.Guid target, CancellationToken token = default)
        {
            try
            {
                string s = "";

                switch (_type)
                {
                    case EnCardType.Menu:
                        var m = await MenuBusiness.GetAsync(contextGuid, target, token);
                        s = m?.Title ?? "";
                        break;
                    case EnCardType.Product:
                        var p = await ProductBusiness.GetAsync(contextGuid, target, token);
                        if (p != null)
                        {
                            s = await ProductDescParser.GetStringAsync(p, Text);
                        }
                        break;
                    case EnCardType.PrdGroup:
                        var g = await PrdGroupBusiness.GetAsync(contextGuid, target, token);
                        s = g?.Name;
                        break;
                    default:
                        s = _type.GetDisplay();
                        break;

                }
                return s;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
    /// <summary>
    /// Adds to the base card its identity, look, saved state, detail relations and UI notification
    /// of Title.
    /// </summary>
    public class CardBusiness : BaseCardBusiness, ICard, INotifyPropertyChanged
    {
        /// <summary>
        /// Belongs to the most recent Title refresh. Replacing it cancels the previous one, so an
        /// older refresh that is still in its delay stops at its cancellation check.
        /// </summary>
        private CancellationTokenSource _fillTitleForDisplayToken;
        public event PropertyChangedEventHandler PropertyChanged;
        public System.Guid Guid { get; set; }
        public EnCardTheme Theme { get; set; }
        public string ThemeString => Theme.GetDisplay();
        public string ToolTipMessage { get; set; }
        public byte[] Image { get; set; }
        public string BackColor { get; set; }
        public string TypeString
        {
            get
            {
                try
                {
                    // Menu, Product and PrdGroup show their own display name; every other type
                    // shows the same fixed label. An exception is logged and gives "".
                    if (Type == EnCardType.Product || Type == EnCardType.Menu || Type == EnCardType.PrdGroup)
                    {
                        return Type.GetDisplay();
                    }
                    else return "عملیات";
                }
                catch (System.Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                return "";
            }
        }
        /// <summary>
        /// Each read cancels any pending refresh, starts a new one without awaiting it, and returns
        /// the last known text at once. A new card therefore shows "" first, and PropertyChanged
        /// for Title follows once a lookup finds different text.
        /// </summary>
        public string Title
        {
            get
            {
                _fillTitleForDisplayToken?.Cancel();
                _fillTitleForDisplayToken = new CancellationTokenSource();
                var token = _fillTitleForDisplayToken.Token;
                UpdateTitleAsync(token);
                return _title;
            }
        }
        /// <summary>
        /// Defaults to the local time at construction; GenerateWithDefualtsAsync sets it again
        /// explicitly.
        /// </summary>
        public System.DateTime Modified { get; set; } = System.DateTime.Now;
        public bool Status { get; set; } = true;
        /// <summary>
        /// Product cards get the description parser's List; every other type gets a new empty list
        /// on each read.
        /// </summary>
        public List<string> SuggestedItems
        {
            get
            {
                if (Type == EnCardType.Product)
                {
                    return ProductDescParser.List;
                }
                else
                {
                    return new List<string>();
                }
            }
        }
        private string _title = "";
        public CardBusiness(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>
        /// Created once and never replaced, so DetailList always exposes the same instance.
        /// </summary>
        private readonly List<CardTargetRelationBusiness> _detList = new List<CardTargetRelationBusiness>();
        /// <summary>
        /// The card's targets as the persistence keeps them, one relation row each (loaded with the
        /// card, saved after it).
        /// </summary>
        public IReadOnlyCollection<CardTargetRelationBusiness> DetailList => _detList;
        /// <summary>The targets of DetailList, in its order.</summary>
        public List<System.Guid> TargetGuidList => _detList.Select(q => q.TargetGuid).ToList();

        /// <summary>
        /// Adds one relation (a null one is ignored); it takes this card's Guid.
        /// </summary>
        public Task AddToDetailListAsync(CardTargetRelationBusiness det, CancellationToken token = default)
        {
            if (det == null)
                return Task.CompletedTask;
            // Null is handled before the token is checked, so a null relation with a cancelled
            // token returns quietly. A non-null relation with a cancelled token throws
            // OperationCanceledException, and nothing is added.
            token.ThrowIfCancellationRequested();
            det.CardGuid = Guid;
            _detList.Add(det);
            return Task.CompletedTask;
        }

        /// <summary>The card's picture as stored.</summary>
        public Task<byte[]> GetImageAsync() => Task.FromResult(Image);

        // The sale card's target box (033 UcTarget) asks without a system: the sale's.
        public static Task<string> GetTargetAsync(string contextGuid, EnCardType type, System.Guid guid, CancellationToken token = default, string tranName = "")
            => GetTargetAsync(contextGuid, type, guid, EnSystem.Sell, token, tranName);

        /// <summary>
        /// Resolves the target text for one Guid. Menu and PrdGroup give the title or name, which
        /// is null when the item is missing. Product gives the compact product's name for the given
        /// system and transaction. Other types give their display name without a lookup.
        /// </summary>
        public static async Task<string> GetTargetAsync(string contextGuid, EnCardType type, System.Guid guid, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                string s = "";
                switch (type)
                {
                    case EnCardType.Menu:
                        s = (await MenuBusiness.GetAsync(contextGuid, guid, token))?.Title;
                        break;
                    case EnCardType.Product:
                        s = (await ProductCompactBusiness.GetAsync(contextGuid, guid, system, null, tranName, token, true))?.Name;
                        break;
                    case EnCardType.PrdGroup:
                        s = (await PrdGroupBusiness.GetAsync(contextGuid, guid, token))?.Name;
                        break;
                    default:
                        s = type.GetDisplay();
                        break;
                }
                return s;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Static with one slot, so saves of every CardBusiness in the process, whatever their
        /// context, run one at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Without tranName, the save opens and settles its own transaction, named by a fresh Guid.
        /// With a tranName, the caller's transaction is used and left for the caller to settle.
        /// Errors are collected in the returned object rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Validation runs before the semaphore is taken. Its errors are merged into ret,
                // and the save still goes ahead; those errors count in the HasError value handed
                // to TransactionDestiny.
                ret.AddReturnedValue(await CheckValidationAsync(system));

                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(CardBusiness)}/{nameof(SaveAsync)}", tokens: token))
                {
                    var db = ClsCache.GetCache(ContextGuid);
                    // A cancelled guard returns before any transaction begins, so the finally
                    // block has nothing to settle.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("");
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await db.GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // Set even when the caller owns the transaction. The finally block also checks
                    // autoTran, so only transactions opened here are settled here.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await db.CacheRepository.Card.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // HasError, which covers the validation, begin and save results, is passed with
                // the transaction name to TransactionDestiny.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Besides the target check, this clears any text attribute whose Text is null or empty, so
        /// those lines are saved as absent. The card itself is changed even if the save later
        /// fails. An exception is logged and returned in the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A card whose target cannot be resolved to a menu title, product or group name is
                // rejected; other types always pass this check because they resolve to their
                // display name.
                if (string.IsNullOrEmpty(await GetTargetAsync(ContextGuid, Type, TargetGuid, system, token)))
                {
                    res.AddError($"نوع داده {Type.GetDisplay()} معتبر نیست");
                }
                if (Text1 != null && string.IsNullOrEmpty(Text1.Text))
                {
                    Text1 = null;
                }
                if (Text2 != null && string.IsNullOrEmpty(Text2.Text))
                {
                    Text2 = null;
                }
                if (Text3 != null && string.IsNullOrEmpty(Text3.Text))
                {
                    Text3 = null;
                }
                if (Text4 != null && string.IsNullOrEmpty(Text4.Text))
                {
                    Text4 = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// GetAsync and GetAllAsync both read through the card repository of the cache for
        /// contextGuid.
        /// </summary>
        public static Task<CardBusiness> GetAsync(string contextGuid, System.Guid guid, CancellationToken token = default, string tranName = "")
        {
            var db = ClsCache.GetCache(contextGuid);
            return db.CacheRepository.Card.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// The random wait of 0 to 499 ms gives a quick second read of Title time to cancel this
        /// refresh before it queries.
        /// </summary>
        private async Task UpdateTitleAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(new System.Random().Next(500));

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // Titles are resolved against EnSystem.Cloud, whatever system the card is saved
                // with.
                var title = await GetTargetAsync(ContextGuid, Type, TargetGuid, EnSystem.Cloud, token);
                // No change means no event. If a handler reads Title again, the refresh it starts
                // finds the same text and stops here, which ends the cycle.
                if (title == _title)
                {
                    return;
                }
                _title = title;

                // Without subscribers or a UI invoker nothing is raised, but the new title is
                // already stored.
                if (PropertyChanged != null && PacketParser.Assistance.UiInvokerHolder.Instance != null)
                {
                    PacketParser.Assistance.UiInvokerHolder.Instance.RunOnUiThread(()=> 
                    {
                        try
                        {
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
                        }
                        catch (System.Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    },nameof(UpdateTitleAsync));
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public static Task<IEnumerable<CardBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Card.GetAllAsync(token, tranName);
        }

        /// <summary>
        /// Builds an unsaved card with fixed colours and fonts. Only Product and PrdGroup targets
        /// are looked up; other types keep an empty name and get no theme here. Nothing is
        /// persisted.
        /// </summary>
        public static async Task<CardBusiness> GenerateWithDefualtsAsync(string contextGuid, EnCardType type, EnPriceType priceType, System.Guid? guid = default, System.Guid? targetGuid = default, CancellationToken token = default)
        {
            try
            {
                string name = "";
                string price = "";
                var item = new CardBusiness(contextGuid)
                {
                    BackColor = "#dae1fe",
                    Modified = System.DateTime.Now,
                    Status = true,
                    Type = type,
                };
                if (targetGuid != null && targetGuid != System.Guid.Empty)
                {
                    switch (type)
                    {
                        case EnCardType.Product:
                            var prd = await ProductCompactBusiness.GetAsync(contextGuid, targetGuid.Value, EnSystem.Cloud, null, "", token, true);
                            name = prd?.Name;

                            if (prd != null)
                            {
                                // The sell price for priceType is formatted with "N0": no
                                // decimals, with the current culture's group separators, so 12500
                                // becomes 12,500 under comma grouping.
                                price = (await prd.GetSellAsync(priceType)).ToString("N0");
                            }
                            // A product without Pic gets the semi-transparent caption theme and no
                            // image. A product with Pic gets the pattern theme, and its active
                            // IDLight file becomes the image.
                            if (string.IsNullOrEmpty(prd?.Pic))
                            {
                                item.Theme = EnCardTheme.CardCaptionSemiTransparent;
                            }
                            else
                            {
                                item.Theme = EnCardTheme.CardPattern;

                                // SingleOrDefault throws InvalidOperationException when more than
                                // one active file matches; the outer catch logs it and rethrows.
                                var file = (await FileInfoBusiness.GetAsync(contextGuid, prd.Guid, FileManagement_Parts.IDLight, token))?.Where(q => q.Status)?.SingleOrDefault();
                                if (file != null)
                                {
                                    // Compressed content is GZip-decompressed; content with
                                    // CompressMode None is used as stored.
                                    if (file.CompressMode != ENCompressedMode.None)
                                    {
                                        item.Image = await PacketParser.Compression.GZip.Decompress(file.FileContent);
                                    }
                                    else
                                    {
                                        item.Image = file.FileContent;
                                    }
                                }
                            }
                            break;
                        case EnCardType.PrdGroup:
                            var grp = await PrdGroupBusiness.GetAsync(contextGuid, targetGuid.Value, token);
                            name = grp?.Name;
                            item.Theme = EnCardTheme.CardCaptionSemiTransparent;
                            break;
                        default:
                            break;
                    }
                }
                if (guid != null && guid != System.Guid.Empty)
                {
                    item.Guid = guid.Value;
                }
                if (targetGuid != null && targetGuid != System.Guid.Empty)
                {
                    // Stored as the Guid's string form, which TargetGuid parses back.
                    item.Target = targetGuid.Value.ToString();
                }

                // Text1 is always set, even when name is empty or null; group cards get 12 pt and
                // all others 10 pt.
                item.Text1 = new CardAttribute()
                {
                    Bold = true,
                    FontName = "B Titr",
                    FontSize = type == EnCardType.PrdGroup ? 12 : 10,
                    ForeColor = "#4949fd",
                    IsItalic = false,
                    Text = name,
                    TextAlign = ContentAlignment.MiddleRight,
                };



                // Text2 exists only when a price was found, so non-product cards have no second
                // line.
                if (!string.IsNullOrEmpty(price))
                {
                    item.Text2 = new CardAttribute()
                    {
                        Bold = true,
                        FontName = "B Titr",
                        FontSize = 10,
                        ForeColor = "#4949fd",
                        IsItalic = false,
                        Text = price,
                        TextAlign = ContentAlignment.MiddleRight,
                    };
                }
                return item;
            }
            catch (System.Exception bus)
            {
                Serilog.Log.Error(bus, "");
                throw;
            }
        }
    }
}
