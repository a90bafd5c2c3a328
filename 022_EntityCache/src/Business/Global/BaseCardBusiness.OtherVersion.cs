/*
 * Holds a card's four text attributes and its list of target relations, and turns them into
 * display text. Relations enter through either AddToDetailListAsync overload, which subscribes to
 * the relation's OnDisposed so that disposing a relation takes it out of the list. Reading
 * DetailList also prunes null and disposed entries. Each change raises a notification on the card
 * business held by the cache for ContextGuid. CardAttribute.GetTextStringAsync resolves each
 * target to a menu title, product description or group name, joins up to two of them, and
 * summarises the rest as a count.
 */
using EntityCache;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class BaseCardBusiness : Serializable<BaseCardBusiness>, IHasContext
    {
        /// <summary>
        /// The methods in this class raise their change notifications on EventManager's events, not
        /// on these two.
        /// </summary>
        public event Func<object, Guid, Task> OnDetailChanged;
        public event Func<object, EventArgs, Task> OnItemDisposed;
        public Guid Guid { get; set; }
        public CardAttribute Text1 { get; set; }
        public CardAttribute Text2 { get; set; }
        public CardAttribute Text3 { get; set; }
        public CardAttribute Text4 { get; set; }
        public EnCardType Type { get; set; }
        /// <summary>
        /// Created on first use by DetailList or by either add method, so it may still be null;
        /// each direct access below is null-guarded or comes after creation.
        /// </summary>
        private List<CardTargetRelationBusiness> _detList;
        public IReadOnlyCollection<CardTargetRelationBusiness> DetailList
        {
            get
            {
                if (_detList == null)
                {
                    _detList = new List<CardTargetRelationBusiness>();
                }
                // Every read prunes null and disposed relations before returning, so callers never
                // see a disposed entry. The returned object is the live list seen as read-only, so
                // later adds show through it.
                _detList.RemoveAll(q => q == null || q.IsDisposed);
                return _detList;
            }
        }
        /// <summary>
        /// Goes through DetailList, so the targets come from pruned relations in insertion order;
        /// with no relations the result is an empty list.
        /// </summary>
        public List<Guid> TargetGuidList => DetailList?.Select(q => q.TargetGuid)?.ToList();
        /// <summary>
        /// Looked up from the cache for ContextGuid on every access. This shared card business
        /// receives this card's change notifications.
        /// </summary>
        public CardBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.Card;
        public string ContextGuid { get; set; }

        public BaseCardBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The four GetTextNAsync methods differ only in the attribute they use. A null attribute
        /// makes the call throw NullReferenceException before any task is returned.
        /// </summary>
        public Task<string> GetText1Async(EnSystem system)
        {
            return Text1.GetTextStringAsync(ContextGuid, system, Type, TargetGuidList);
        }

        public Task<string> GetText2Async(EnSystem system)
        {
            return Text2.GetTextStringAsync(ContextGuid, system, Type, TargetGuidList);
        }

        public Task<string> GetText3Async(EnSystem system)
        {
            return Text3.GetTextStringAsync(ContextGuid, system, Type, TargetGuidList);
        }

        public Task<string> GetText4Async(EnSystem system)
        {
            return Text4.GetTextStringAsync(ContextGuid, system, Type, TargetGuidList);
        }

        /// <summary>
        /// Adds an existing relation as given, leaving its CardGuid untouched; a null relation does
        /// nothing. Any exception is logged and swallowed, and the returned task is always already
        /// completed.
        /// </summary>
        public Task AddToDetailListAsync(CardTargetRelationBusiness _det, CancellationToken token = default)
        {
            try
            {
                if (_det == null)
                {
                    return Task.CompletedTask;
                }
                if (_detList == null)
                {
                    _detList = new List<CardTargetRelationBusiness>();
                }
                // Subscribing before adding means that a later Dispose of this relation removes it
                // through Det_OnDisposed.
                _det.OnDisposed += Det_OnDisposed;
                _detList.Add(_det);
                EventManager.OnDetailChanged?.RaiseEvent(this, _det.TargetGuid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Builds a new relation for targetGuid; Guid.Empty is ignored. The relation copies the
        /// card's current Guid, so Guid must be set before this is called. Exceptions are logged
        /// and swallowed, as in the other overload.
        /// </summary>
        public Task AddToDetailListAsync(Guid targetGuid, CancellationToken token = default)
        {
            try
            {
                if (targetGuid == Guid.Empty)
                {
                    return Task.CompletedTask;
                }
                if (_detList == null)
                {
                    _detList = new List<CardTargetRelationBusiness>();
                }
                var _det = new CardTargetRelationBusiness(ContextGuid)
                {
                    CardGuid = Guid,
                    ContextGuid = ContextGuid,
                    TargetGuid = targetGuid
                };
                _det.OnDisposed += Det_OnDisposed;
                _detList.Add(_det);
                EventManager.OnDetailChanged?.RaiseEvent(this, _det.TargetGuid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs when a subscribed relation is disposed. It disposes every null or sender entry
        /// found in a snapshot, removes those entries from the list, then raises OnItemDisposed on
        /// EventManager. Unlike the add methods, it logs an exception and then rethrows it.
        /// </summary>
        private Task Det_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_detList?.ToList()?.Any() == true)
                    {
                        // Iterating a ToList snapshot keeps Dispose from changing the list while
                        // it is being enumerated.
                        foreach (var en in _detList?.ToList()?.Where(p => p == null || p == sender)?.ToList() ?? new List<CardTargetRelationBusiness>())
                        {
                            en?.Dispose();
                        }
                    }
                    _detList?.RemoveAll(p => p == null || p == sender);
                    EventManager.OnItemDisposed?.RaiseEvent(this, new EventArgs());
                    return Task.CompletedTask;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes only the first relation whose target matches; with no match, nothing changes and
        /// no event is raised. The removed relation is not disposed.
        /// </summary>
        public Task RemoveDetailAsync(Guid targetGuid, CancellationToken token = default)
        {
            try
            {
                var det = _detList?.FirstOrDefault(q => q.TargetGuid == targetGuid);
                if (det == null)
                {
                    return Task.CompletedTask;
                }
                _detList.Remove(det);
                EventManager.OnDetailChanged?.RaiseEvent(this, targetGuid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Formatting for one card line, plus Text, which is either literal text or the string handed
    /// to the product description parser for product cards.
    /// </summary>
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
        /// Resolves a card line for a list of targets. Types other than محصول, گروه and عادی return
        /// their display name without any lookup, and a null or empty list returns "". One or two
        /// targets are each resolved and joined with commas; with more, only the first two are
        /// looked up.
        /// </summary>
        public async Task<string> GetTextStringAsync(string contextGuid, EnSystem system, EnCardType type, List<Guid> targetGuidList, CancellationToken token = default)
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
                        // Two targets resolving to A and B build "A,B,", and the trailing comma is
                        // cut below, giving "A,B".
                        result += await GetTextStringAsync(contextGuid, system, type, targetGuid, token) + ",";
                    }
                }
                else
                {

                    // With five targets the result is the first text, a comma, then the format
                    // filled with the second text and 5 - 2 = 3.
                    var firstGuid = targetGuidList[0];
                    var secondGuid = targetGuidList[1];
                    result += await GetTextStringAsync(contextGuid, system, type, firstGuid, token) + ",";
                    result += string.Format("{0} و {1} داده دیگر", await GetTextStringAsync(contextGuid, system, type, secondGuid, token), targetGuidList.Count - 2);
                }
                // Only the branch for one or two targets leaves a trailing comma; the format
                // branch ends with the count.
                if (result.EndsWith(","))
                {
                    result = result.Substring(0, result.Length - 1);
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
        /// Resolves one target. For عادی, a non-empty Text takes precedence over the menu title,
        /// and a missing menu gives "". For محصول, a missing product gives "", and for گروه a
        /// missing group gives null. Other types use Text or, if it is empty, the type's display
        /// name. The list overload never reaches that last branch because it returns earlier for
        /// those types.
        /// </summary>
        public async Task<string> GetTextStringAsync(string contextGuid, EnSystem system, EnCardType _type, Guid target, CancellationToken token = default)
        {
            try
            {
                var text = "";
                switch (_type)
                {
                    case EnCardType.عادی:
                        if (!string.IsNullOrEmpty(Text))
                        {
                            text = Text;
                        }
                        else
                        {
                            var menu = await MenuBusiness.GetAsync(contextGuid, target, token);
                            text = menu?.Title ?? "";
                        }
                        break;
                    case EnCardType.محصول:
                        var prd = await ProductBusiness.GetAsync(contextGuid, target, token);
                        if (prd != null)
                        {
                            // The product, this line's Text and the system are handed to the
                            // description parser, which builds the string.
                            text = await DescriptionParser.ProductDescParser.GetStringAsync(prd, Text, system, token: token);
                        }
                        break;
                    case EnCardType.گروه:
                        var grp = await PrdGroupBusiness.GetAsync(contextGuid, target, token);
                        text = grp?.Name;
                        break;
                    default:
                        if (!string.IsNullOrEmpty(Text))
                        {
                            text = Text;
                        }
                        else
                        {
                            text = _type.GetDisplay();
                        }
                        break;
                }
                return text;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
