/*
 * Builds the fixed set of default product price levels for one context: twenty entries, twelve of
 * sale type and eight of purchase type. ListAllDefault calls CreateObject once per level. Each
 * call gets a fixed Guid from ParentDefaults.PriceLevel, a label passed through
 * PacketParser.Utilities.GetTranslate, an ordinal, a type and two flags. Any entry that comes back
 * null is then dropped. A failure in one entry is logged and leaves only that entry out, while any
 * other failure while building the list is logged and yields an empty list, so neither method lets
 * an exception reach the caller.
 */
using EntityCache.Business.Products;
using PacketParser.Entities;
using PacketParser.DefaultsCoding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JallaLio.Fendador
{
    /// <summary>
    /// Only static helpers and no fields, so nothing is kept between calls and each ListAllDefault
    /// call builds fresh objects.
    /// </summary>
    public class DefualtPriceLevelObjs
    {

        /// <summary>
        /// contextGuid is passed unchanged to every ProductPriceLevelBusiness constructor, so all
        /// returned levels belong to the same context. The result holds twenty levels when nothing
        /// fails, and fewer if some CreateObject calls return null.
        /// </summary>
        public static List<ProductPriceLevelBusiness> ListAllDefault(string contextGuid)
        {
            // CreateObject catches its own exceptions, so this block only catches errors raised
            // while evaluating the arguments, such as inside GetTranslate, or while filtering and
            // copying the list.
            try
            {




                // List order is not ordinal order. Sale levels 1 to 9 come first, then 14, 15 and
                // 20, then purchase levels 10 to 13 and 16 to 19, so a caller that needs ordinal
                // order must sort. Every entry with isSystem true also has isDef true, except
                // LastBuy (ordinal 13), which is system but not default. Ordinals 4 to 6 share one
                // translated label and differ only by the digit 1, 2 or 3. That digit is
                // concatenated after translation, so it is never passed to GetTranslate. The Where
                // filter removes the nulls that CreateObject returns on failure, so one bad entry
                // shortens the list by one instead of failing the whole call.
                return new List<ProductPriceLevelBusiness>() {

                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell1,
                                 PacketParser.Utilities.GetTranslate("[خرده فروشی]"),
                                 1,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell2,
                                 PacketParser.Utilities.GetTranslate("[جزیی]"),
                                 2,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell3,
                                 PacketParser.Utilities.GetTranslate("[کلی]"),
                                 3,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell4,
                                 PacketParser.Utilities.GetTranslate("[همکار درجه]")+"1",
                                 4,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell5,
                                 PacketParser.Utilities.GetTranslate("[همکار درجه]")+"2",
                                 5,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell6,
                                 PacketParser.Utilities.GetTranslate("[همکار درجه]")+"3",
                                 6,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell7,
                                 PacketParser.Utilities.GetTranslate("[فصلی]"),
                                 7,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Sell8,
                                 PacketParser.Utilities.GetTranslate("[نمایشگاه]"),
                                 8,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.RegularPrice,
                                 PacketParser.Utilities.GetTranslate("[قیمت مصرف کننده]"),
                                 9,
                                 EnPriceLevelType.Sell,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.LastSellToAll,
                                  PacketParser.Utilities.GetTranslate("[آخرین فروش به تمام مشتریان]"),
                                 14,
                                 EnPriceLevelType.Sell,
                                 true,
                                 true),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.LastSellToTafsil,
                                 PacketParser.Utilities.GetTranslate("[آخرین فروش به مشتری خاص]"),
                                 15,
                                 EnPriceLevelType.Sell,
                                 true,
                                 true),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.CurrentSaved,
                                   PacketParser.Utilities.GetTranslate("[ثبت شده در آخرین ویرایش]"),
                                 20,
                                 EnPriceLevelType.Sell,
                                 true,
                                 true),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Buy1,
                                 PacketParser.Utilities.GetTranslate("[نقدی]"),
                                 10,
                                 EnPriceLevelType.Buy,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Buy2,
                                 PacketParser.Utilities.GetTranslate("یک ماهه]"),
                                 11,
                                 EnPriceLevelType.Buy,
                                 false,
                                 false),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.Buy3,
                                 PacketParser.Utilities.GetTranslate("[سه ماهه]"),
                                 12,
                                 EnPriceLevelType.Buy,
                                 false,
                                 false),

                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.LastBuy,
                                 PacketParser.Utilities.GetTranslate("[آخرین خرید]"),
                                 13,
                                 EnPriceLevelType.Buy,
                                 true,
                                 false),
                        CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.LastBuyFromAll,
                                  PacketParser.Utilities.GetTranslate("[آخرین خرید از همه مشتریان]"),
                                 16,
                                 EnPriceLevelType.Buy,
                                 true,
                                 true),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.LastBuyFromTafsil,
                                   PacketParser.Utilities.GetTranslate("[آخرین خرید از مشتری خاص]"),
                                 17,
                                 EnPriceLevelType.Buy,
                                 true,
                                 true),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.BeginPeriod,
                                 PacketParser.Utilities.GetTranslate("[فی ابتدای دوره]"),
                                 18,
                                 EnPriceLevelType.Buy,
                                 true,
                                 true),
                    CreateObject(contextGuid,
                                 PacketParser.DefaultsCoding.ParentDefaults.PriceLevel.AverageBuy,
                                 PacketParser.Utilities.GetTranslate("[میانگین خرید]"),
                                 19,
                                 EnPriceLevelType.Buy,
                                 true,
                                 true)
                }.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {

                // Logs the exception with an empty message string before recovering.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");

                // Returning an empty list instead of rethrowing means a caller can tell a failure
                // apart from a normal result only through the log.
                return new List<ProductPriceLevelBusiness>();
            }

        }

        /// <summary>
        /// Maps one default row to a ProductPriceLevelBusiness. isSystem feeds IsSystem and isDef
        /// feeds IsDefault in that parameter order, so swapping the last two arguments at a call
        /// site would silently swap the flags, because both are plain bools. Ordinal is a short, so
        /// the literal ordinals at the call sites must stay within short range.
        /// </summary>
        private static ProductPriceLevelBusiness CreateObject(string contextGuid,
                                                       Guid guid,
                                                       string name,
                                                       short ordinal,
                                                       EnPriceLevelType type,
                                                       bool isSystem,
                                                      bool isDef)
        {
            // A failure in the constructor or in any property setter below is logged and turned
            // into a null return instead of an exception.
            try
            {
                // Every level is created active (Status true) and marked notDelete for the server.
                // Modified is stamped from DateTime.Now at creation time. Each call reads the
                // clock separately, so the timestamps within one list can differ slightly from
                // entry to entry.
                return new ProductPriceLevelBusiness(contextGuid)
                {
                    Guid = guid,
                    Modified = DateTime.Now,
                    Status = true,
                    IsDefault = isDef,
                    IsSystem = isSystem,
                    Name = name,
                    Ordinal = ordinal,
                    ServerStatus = ServerStatusForClient.notDelete,
                    Type = type
                };
            }
            catch (Exception ex)
            {

                // Logs with an empty message, the same way the outer handler in ListAllDefault
                // does.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
                // Null is the failure signal that ListAllDefault depends on: its Where(p => p !=
                // null) step removes this entry from the returned list.
                return null;
            }
        }

    }
}
