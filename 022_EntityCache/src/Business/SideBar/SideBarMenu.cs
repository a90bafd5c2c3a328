/*
 * Describes the side bar's layout, groups and items. It produces both a flat, ordinal-sorted list
 * for display and a built-in default layout. ItemsForDisplay merges Groups and Items into
 * SideBarMenuForDisplay rows each time it is read. GetDefaultValue creates a new menu of seventeen
 * items with no groups. Colours are kept as "#RRGGBB" strings made by HexConverter, and the
 * default menu's BackColor string is copied into every default item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer.Models.SideBar;
using Newtonsoft.Json;

namespace EntityCache.Business.SideBar
{
    public class SideBarMenu
    {
        public bool IsExpanded { get; set; }
        public string BackColor { get; set; }


        /// <summary>
        /// Null in the default menu, so every reader has to allow for null, as ItemsForDisplay
        /// does.
        /// </summary>
        public List<SideBarGroupItem> Groups { get; set; }

        /// <summary>
        /// Items point at a group through GroupGuid. Nothing here checks that the Guid exists in
        /// Groups, so an item can name a group that is absent.
        /// </summary>
        public List<SideBarItem> Items { get; set; }

        
        /// <summary>
        /// Excluded from JSON and rebuilt on every read, so changes to the returned list never
        /// reach Groups or Items.
        /// </summary>
        [JsonIgnore]
        public List<SideBarMenuForDisplay> ItemsForDisplay
        {
            get
            {
                try
                {
                    var result = new List<SideBarMenuForDisplay>();
                    // Groups are added before items, and OrderBy keeps the original order on ties.
                    // So when a group and an item share an Ordinal, the group is listed first.
                    if (Groups?.Any() == true)
                        result.AddRange(Groups.Select(q => new SideBarMenuForDisplay()
                        {
                            Guid = q.Guid,
                            Ordinal = q.Ordinal,
                            Title = q.Title,
                            Type = EnSideBarType.Group
                        }));
                    // Item rows carry GroupGuid so the display can place them under a group; group
                    // rows leave it null.
                    if (Items?.Any() == true)
                        result.AddRange(Items.Select(q => new SideBarMenuForDisplay()
                        {
                            Guid = q.Guid,
                            Ordinal = q.Ordinal,
                            Title = q.Title,
                            GroupGuid = q.GroupGuid,
                            Type = EnSideBarType.Item
                        }));
                    // Groups and items are sorted together, so they share one ordinal range
                    // instead of being numbered separately.
                    return result?.OrderBy(q => q.Ordinal)?.ToList();
                }
                catch (Exception ex)
                {
                    // The error is logged and the property returns null instead of throwing, so
                    // callers must handle a null list as well as an empty one.
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a new default menu on each call. Item Guids come from Guid.NewGuid, so two
        /// defaults never share item identities and cannot be matched to each other by Guid.
        /// </summary>
        public static SideBarMenu GetDefaultValue()
        {
            try
            {
                // Starts expanded with background "#F1F5FD", made from RGB 241, 245, 253. Groups
                // stays null, so every default item is ungrouped and sorted only by its own
                // Ordinal.
                var result = new SideBarMenu()
                {
                    IsExpanded = true,
                    BackColor = HexConverter(System.Drawing.Color.FromArgb(241, 245, 253)),
                    Groups = null,
                    Items = new List<SideBarItem>()
                };

                // Ordinal 1, Goods. Title and ToolTipText translate the same source text. The font
                // block (B Yekan, size 12, middle-left, colour "#4151DC" from RGB 65, 81, 220) is
                // repeated unchanged for all seventeen items. DisabledAppearance is never set in
                // the defaults, so it stays null for each of them.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.Goods,
                    Guid = Guid.NewGuid(),
                    Ordinal = 1,
                    ShortcutKey = "ک",
                    Title = "مـــــدیــــــــــریت کــالــاها".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "مـــــدیــــــــــریت کــالــاها".GetTranslate()
                    },
                });
                // Ordinal 2, People. Its shortcut is the only letter shortcut made of more than
                // one character, so ShortcutKey is free text rather than a single key.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.People,
                    Guid = Guid.NewGuid(),
                    Ordinal = 2,
                    ShortcutKey = "الف",
                    Title = "مـــــدیــــــــــریت اشخاص".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "مـــــدیــــــــــریت اشخاص".GetTranslate()
                    },
                });
                // Ordinal 3, Bank, with a single-character shortcut. No two default items share a
                // ShortcutKey, and this holds across all seventeen.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.Bank,
                    Guid = Guid.NewGuid(),
                    Ordinal = 3,
                    ShortcutKey = "ب",
                    Title = "حســـــــــاب هـای بـانـکـی".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "حســـــــــاب هـای بـانـکـی".GetTranslate()
                    },
                });
                // Ordinal 4, Treasury. Its BackColor is a copy of the menu's string taken at build
                // time, so changing the menu's BackColor later does not change this item.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.Treasury,
                    Guid = Guid.NewGuid(),
                    Ordinal = 4,
                    ShortcutKey = "ص",
                    Title = "صــــــــــــــنـــــــــدوق ها".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "صــــــــــــــنـــــــــدوق ها".GetTranslate()
                    },
                });
                // Ordinal 5, Cheque, with its own letter shortcut and the shared appearance.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.Cheque,
                    Guid = Guid.NewGuid(),
                    Ordinal = 5,
                    ShortcutKey = "چ",
                    Title = "چــــــــــــــــــــــــــــک ها".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "چــــــــــــــــــــــــــــک ها".GetTranslate()
                    },
                });
                // Ordinal 6, ForoshInvoice, the first of four invoice-related items that run
                // through ordinal 9.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.ForoshInvoice,
                    Guid = Guid.NewGuid(),
                    Ordinal = 6,
                    ShortcutKey = "ف",
                    Title = "فـــــــــاکتــــور فـــــروش".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "فـــــــــاکتــــور فـــــروش".GetTranslate()
                    },
                });
                // Ordinal 7, BargashtFromForosh. It is the first item whose ShortcutKey is a
                // function-key name, F2, instead of a letter.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.BargashtFromForosh,
                    Guid = Guid.NewGuid(),
                    Ordinal = 7,
                    ShortcutKey = "F2",
                    Title = "بـــــرگــشت از فــــــروش".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "بـــــرگــشت از فــــــروش".GetTranslate()
                    },
                });
                // Ordinal 8, KharidInvoice, which goes back to a letter shortcut.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.KharidInvoice,
                    Guid = Guid.NewGuid(),
                    Ordinal = 8,
                    ShortcutKey = "خ",
                    Title = "فـــــــــاکتــــور خـــــــرید".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "فـــــــــاکتــــور خـــــــرید".GetTranslate()
                    },
                });
                // Ordinal 9, BargashtFromKharid with F3. Function-key names F2 to F5 sit on
                // ordinals 7, 9, 13 and 14, and all other items use letters.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.BargashtFromKharid,
                    Guid = Guid.NewGuid(),
                    Ordinal = 9,
                    ShortcutKey = "F3",
                    Title = "بــــــرگــشت از خـــــــرید".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "بــــــرگــشت از خـــــــرید".GetTranslate()
                    },
                });
                // Ordinal 10, SanadDaryafatForm, the first of two form items placed next to each
                // other.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.SanadDaryafatForm,
                    Guid = Guid.NewGuid(),
                    Ordinal = 10,
                    ShortcutKey = "د",
                    Title = "صــــدور ســـنـد دریافــت".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "صــــدور ســـنـد دریافــت".GetTranslate()
                    },
                });
                // Ordinal 11, SanadPardakhtForm, directly after its paired form item.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.SanadPardakhtForm,
                    Guid = Guid.NewGuid(),
                    Ordinal = 11,
                    ShortcutKey = "پ",
                    Title = "صــــدور ســـنـد پــرداخت".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "صــــدور ســـنـد پــرداخت".GetTranslate()
                    },
                });
                // Ordinal 12, QuickAccounting, with a letter shortcut and the shared appearance.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.QuickAccounting,
                    Guid = Guid.NewGuid(),
                    Ordinal = 12,
                    ShortcutKey = "س",
                    Title = "سند حسابداری یک سطـری".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "سند حسابداری یک سطـری".GetTranslate()
                    },
                });
                // Ordinal 13, TreasuryReport with F4, the first of three report items in a row.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.TreasuryReport,
                    Guid = Guid.NewGuid(),
                    Ordinal = 13,
                    ShortcutKey = "F4",
                    Title = "گـزارش گـــردش صنـدوق".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "گـزارش گـــردش صنـدوق".GetTranslate()
                    },
                });
                // Ordinal 14, BankReport with F5, the last function-key shortcut in the defaults.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.BankReport,
                    Guid = Guid.NewGuid(),
                    Ordinal = 14,
                    ShortcutKey = "F5",
                    Title = "گـزارش گـــردش بـــــانک".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "گـزارش گـــردش بـــــانک".GetTranslate()
                    },
                });
                // Ordinal 15, TafsiliReport, which ends the report run and goes back to a letter
                // shortcut.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.TafsiliReport,
                    Guid = Guid.NewGuid(),
                    Ordinal = 15,
                    ShortcutKey = "گ",
                    Title = "گـزارش گـــردش تفصیـلی".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "گـزارش گـــردش تفصیـلی".GetTranslate()
                    },
                });
                // Ordinal 16, RassidTahvilKala, with the same font, colour and tooltip pattern as
                // the rest.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.RassidTahvilKala,
                    Guid = Guid.NewGuid(),
                    Ordinal = 16,
                    ShortcutKey = "ر",
                    Title = "رسیــــد تــحویـــل کـــالـــا".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "رسیــــد تــحویـــل کـــالـــا".GetTranslate()
                    },
                });
                // Ordinal 17, Production, the last default item. The default ordinals run 1 to 17
                // with no gaps or repeats.
                result.Items.Add(new SideBarItem()
                {
                    Action = EnSideBarAction.Production,
                    Guid = Guid.NewGuid(),
                    Ordinal = 17,
                    ShortcutKey = "ت",
                    Title = "تـــــــــــــــــــــــــــولــــید".GetTranslate(),
                    BackColor = result.BackColor,
                    EnableAppearance = new SideBarAppearance()
                    {
                        Font = new SideBarFontAttribute()
                        {
                            FontName = "B Yekan",
                            FontSize = 12,
                            TextAlign = ContentAlignment.MiddleLeft,
                            ForeColor = HexConverter(System.Drawing.Color.FromArgb(65, 81, 220))
                        },
                        ToolTipText = "تـــــــــــــــــــــــــــولــــید".GetTranslate()
                    },
                });

                // Items were added in Ordinal order, so the list is already in display order
                // before ItemsForDisplay sorts it.
                return result;
            }
            catch (Exception ex)
            {
                // Unlike ItemsForDisplay, this method logs the error and then rethrows it, so
                // callers see the failure.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Writes R, G and B as two uppercase hex digits each and drops alpha. For example, RGB
        /// (65, 81, 220) becomes "#4151DC".
        /// </summary>
        static string HexConverter(System.Drawing.Color c)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }
    }
}
