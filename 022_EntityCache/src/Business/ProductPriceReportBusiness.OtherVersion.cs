/*
 * Holds one product's row in a price report, with up to eight price slots whose price, quantity,
 * rounding step and profit percent can be edited and then written back to the product. The
 * constructor copies the product fields, picks the slot entries by Ordinal and works out a
 * starting percent for each slot from KardexPrice. For each slot N, the SellN, SellNQt, SellNSood,
 * SellNPercentSaved and SellNKasr properties all read and write the same PriceRelationListN
 * object. The percent and rounding setters write through the SellN and SellNSood setters, so one
 * edit can raise several change notifications. Sood and CalcSoodPercent switch between two percent
 * formulas on Config.SoodUp2Down, and SaveRangeAsync loads each product, adds every slot with a
 * positive price to its price list and saves it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Models.Accounting.Prd;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Common;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using PacketParser.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using static PacketParser.Text;
namespace EntityCache.Business
{
    /// <summary>
    /// Each instance is a view model over one product, built as eight fixed slot groups rather than
    /// a collection, with five properties per group sharing PriceRelationListN. Notifications go
    /// out through PropertyChanged and are raised on the UI thread through
    /// UiInvokerHolder.Instance. When there is no subscriber or no invoker, the setters still
    /// change the slot but raise nothing.
    /// </summary>
    public class ProductPriceReportBusiness : INotifyPropertyChanged
    {
        #region vars

        /// <summary>
        /// Percent per slot from CalcSoodPercent, assigned only in the constructor from the slot
        /// price and KardexPrice at that moment. No setter in this class writes these fields again,
        /// so each stays at its starting value while SellN, SellNSood or KardexPrice are edited
        /// afterwards. A slot left null gets 0 here, or -100 when SoodUp2Down is off and
        /// KardexPrice is positive.
        /// </summary>
        private decimal _sell1Percent;
        private decimal _sell2Percent;
        private decimal _sell3Percent;
        private decimal _sell4Percent;
        private decimal _sell5Percent;
        private decimal _sell6Percent;
        private decimal _sell7Percent;
        private decimal _sell8Percent;
        /// <summary>
        /// Read by Sood and CalcSoodPercent for its SoodUp2Down flag, which picks between a percent
        /// of KardexPrice and a percent of the selling price. It is assigned first in the
        /// constructor, so the percent calculations inside the constructor's loop can already use
        /// it.
        /// </summary>
        public ProductPriceReportConfig Config { get; }
        /// <summary>
        /// Slot objects, each filled from the container entry whose Ordinal equals the slot number,
        /// or left null. Every other per-slot property reads and writes through these, so a null
        /// slot makes its getters return 0 and its setters do nothing. Nothing outside the
        /// constructor replaces them.
        /// </summary>
        public PriceRelationModel PriceRelationList1 { get; private set; }
        public PriceRelationModel PriceRelationList2 { get; private set; }
        public PriceRelationModel PriceRelationList3 { get; private set; }
        public PriceRelationModel PriceRelationList4 { get; private set; }
        public PriceRelationModel PriceRelationList5 { get; private set; }
        public PriceRelationModel PriceRelationList6 { get; private set; }
        public PriceRelationModel PriceRelationList7 { get; private set; }
        public PriceRelationModel PriceRelationList8 { get; private set; }
        /// <summary>
        /// Key used by SaveRangeAsync to load the product that gets updated; it stays at its
        /// default when the container has no Product.
        /// </summary>
        public Guid Guid { get; private set; }
        public string IdProduct { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public Guid GuidVahed { get; private set; }
        public string VahedName { get; private set; }
        /// <summary>
        /// Copied from the product and not used by any calculation in this class.
        /// </summary>
        public decimal DiscountPercent { get; private set; }
        /// <summary>
        /// Publicly settable, not read anywhere in this class, and setting it raises no
        /// notification.
        /// </summary>
        public decimal DiscountPrice { get; set; }
        /// <summary>
        /// Base price that every SellNSood value and every percent calculation measures against. It
        /// is taken from the first container entry and can be set later, but a change raises no
        /// notification and leaves the SellN prices alone, so each SellNSood shifts the other way:
        /// raising it from 800 to 900 turns a Sood of 200 on a price of 1000 into 100.
        /// </summary>
        public decimal KardexPrice { get; set; }
        /// <summary>
        /// Price of slot 1, stored directly in PriceRelationList1.Price. The setter has no equality
        /// check, so assigning the same value still raises a notification. Sell1Sood,
        /// Sell1PercentSaved and Sell1Kasr all end up writing through this setter.
        /// </summary>
        public decimal Sell1
        {
            // A missing slot reads as 0. SaveRangeAsync tests Sell1 > 0 rather than testing for
            // null, so this 0 is what makes it skip an empty slot.
            get => PriceRelationList1?.Price ?? 0;
            set
            {
                // Writes to a missing slot are dropped silently and raise no notification, so a
                // caller cannot tell from the setter that the value did not stick.
                if (PriceRelationList1 == null)
                    return;
                PriceRelationList1.Price = value;

                // A notification needs both a subscriber and a UI invoker. The property name is
                // also passed to RunOnUiThread as its second argument.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            // Handler exceptions are caught inside the UI callback, so a failing
                            // handler cannot escape into RunOnUiThread; they are logged with an
                            // empty message.
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell1)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell1));
            }
        }
        /// <summary>
        /// Same pattern as Sell1 for slot 2: reads PriceRelationList2.Price or 0, and assigning
        /// while the slot is null changes nothing.
        /// </summary>
        public decimal Sell2
        {
            get => PriceRelationList2?.Price ?? 0;
            set
            {
                if (PriceRelationList2 == null)
                    return;
                PriceRelationList2.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell2)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell2));
            }
        }
        /// <summary>
        /// Slot 3 price; any decimal is accepted, including 0 or negative values, which
        /// SaveRangeAsync later leaves out of the saved price list.
        /// </summary>
        public decimal Sell3
        {
            get => PriceRelationList3?.Price ?? 0;
            set
            {
                if (PriceRelationList3 == null)
                    return;
                PriceRelationList3.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell3)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell3));
            }
        }
        /// <summary>
        /// Slot 4 price. Its setter is called by Sell4Sood, Sell4PercentSaved and Sell4Kasr, so
        /// each of those also raises a Sell4 notification before its own.
        /// </summary>
        public decimal Sell4
        {
            get => PriceRelationList4?.Price ?? 0;
            set
            {
                if (PriceRelationList4 == null)
                    return;
                PriceRelationList4.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell4)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell4));
            }
        }
        /// <summary>
        /// Slot 5 price, read through PriceRelationList5 and 0 when that slot was never filled by
        /// the constructor.
        /// </summary>
        public decimal Sell5
        {
            get => PriceRelationList5?.Price ?? 0;
            set
            {
                if (PriceRelationList5 == null)
                    return;
                PriceRelationList5.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell5)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell5));
            }
        }
        /// <summary>
        /// Slot 6 price; like the other slots, it raises a notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public decimal Sell6
        {
            get => PriceRelationList6?.Price ?? 0;
            set
            {
                if (PriceRelationList6 == null)
                    return;
                PriceRelationList6.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell6)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell6));
            }
        }
        /// <summary>
        /// Slot 7 price, filled only when the container has an entry with Ordinal 7.
        /// </summary>
        public decimal Sell7
        {
            get => PriceRelationList7?.Price ?? 0;
            set
            {
                if (PriceRelationList7 == null)
                    return;
                PriceRelationList7.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell7)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell7));
            }
        }
        /// <summary>
        /// Slot 8 price, the last slot the constructor fills; entries with a higher Ordinal never
        /// reach a slot.
        /// </summary>
        public decimal Sell8
        {
            get => PriceRelationList8?.Price ?? 0;
            set
            {
                if (PriceRelationList8 == null)
                    return;
                PriceRelationList8.Price = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell8)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell8));
            }
        }
        /// <summary>
        /// Quantity of slot 1. Reads pass the stored quantity through FixDecimal with 18 and 3,
        /// while the setter stores the value as given, so only reads go through FixDecimal.
        /// </summary>
        public decimal Sell1Qt
        {
            get => FixDecimal(PriceRelationList1?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList1 == null)
                    return;
                // Quantity is not tied to price: writing it changes no other property, raises only
                // the Sell1Qt notification, and is copied as stored into the saved relation by
                // SaveRangeAsync.
                PriceRelationList1.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell1Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell1Qt));
            }
        }
        /// <summary>
        /// Slot 2 quantity, the same pattern as Sell1Qt over PriceRelationList2.Quantity.
        /// </summary>
        public decimal Sell2Qt
        {
            get => FixDecimal(PriceRelationList2?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList2 == null)
                    return;
                PriceRelationList2.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell2Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell2Qt));
            }
        }
        /// <summary>
        /// Slot 3 quantity; with the slot null the getter passes 0 to FixDecimal and the setter
        /// does nothing.
        /// </summary>
        public decimal Sell3Qt
        {
            get => FixDecimal(PriceRelationList3?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList3 == null)
                    return;
                PriceRelationList3.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell3Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell3Qt));
            }
        }
        /// <summary>
        /// Slot 4 quantity, read through FixDecimal and stored raw.
        /// </summary>
        public decimal Sell4Qt
        {
            get => FixDecimal(PriceRelationList4?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList4 == null)
                    return;
                PriceRelationList4.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell4Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell4Qt));
            }
        }
        /// <summary>
        /// Slot 5 quantity, read through FixDecimal and stored raw.
        /// </summary>
        public decimal Sell5Qt
        {
            get => FixDecimal(PriceRelationList5?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList5 == null)
                    return;
                PriceRelationList5.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell5Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell5Qt));
            }
        }
        /// <summary>
        /// Slot 6 quantity, read through FixDecimal and stored raw.
        /// </summary>
        public decimal Sell6Qt
        {
            get => FixDecimal(PriceRelationList6?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList6 == null)
                    return;
                PriceRelationList6.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell6Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell6Qt));
            }
        }
        /// <summary>
        /// Slot 7 quantity, read through FixDecimal and stored raw.
        /// </summary>
        public decimal Sell7Qt
        {
            get => FixDecimal(PriceRelationList7?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList7 == null)
                    return;
                PriceRelationList7.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell7Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell7Qt));
            }
        }
        /// <summary>
        /// Slot 8 quantity, read through FixDecimal and stored raw.
        /// </summary>
        public decimal Sell8Qt
        {
            get => FixDecimal(PriceRelationList8?.Quantity ?? 0, 18, 3);
            set
            {
                if (PriceRelationList8 == null)
                    return;
                PriceRelationList8.Quantity = value;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell8Qt)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell8Qt));
            }
        }
        /// <summary>
        /// Read-only views of the starting percents. They raise no notifications, since their
        /// fields never change after construction.
        /// </summary>
        public decimal Sell1Percent => _sell1Percent;
        public decimal Sell2Percent => _sell2Percent;
        public decimal Sell3Percent => _sell3Percent;
        public decimal Sell4Percent => _sell4Percent;
        public decimal Sell5Percent => _sell5Percent;
        public decimal Sell6Percent => _sell6Percent;
        public decimal Sell7Percent => _sell7Percent;
        public decimal Sell8Percent => _sell8Percent;
        /// <summary>
        /// Difference between slot 1's price and KardexPrice. The setter keeps KardexPrice fixed
        /// and moves Sell1 instead: with KardexPrice 800 and Sell1 1000, setting 300 gives
        /// currentSet 200, diff 100 and Sell1 1100.
        /// </summary>
        public decimal Sell1Sood
        {
            get => Sell1 - KardexPrice;
            set
            {
                var currentSet = Sell1 - KardexPrice;
                var diff = value - currentSet;
                // Nothing is written or raised when the requested difference already holds. That
                // is the path taken when Sell1PercentSaved computes a Sood equal to the current
                // one.
                if (diff == 0)
                    return;
                // Goes through the Sell1 setter, which raises its own Sell1 notification first.
                // With slot 1 null that setter drops the value, yet the Sell1Sood notification
                // below is still raised and Sell1Sood keeps reading minus KardexPrice.
                Sell1 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell1Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell1Sood));
            }
        }
        /// <summary>
        /// Slot 2 version of Sell1Sood: the getter is Sell2 minus KardexPrice, and the setter
        /// shifts Sell2 by the gap between the new and current values.
        /// </summary>
        public decimal Sell2Sood
        {
            get => Sell2 - KardexPrice;
            set
            {
                var currentSet = Sell2 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell2 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell2Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell2Sood));
            }
        }
        /// <summary>
        /// Slot 3 version. A negative value is accepted and puts Sell3 below KardexPrice: -50 with
        /// KardexPrice 800 gives Sell3 750.
        /// </summary>
        public decimal Sell3Sood
        {
            get => Sell3 - KardexPrice;
            set
            {
                var currentSet = Sell3 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell3 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell3Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell3Sood));
            }
        }
        /// <summary>
        /// Slot 4 version. Setting 0 makes Sell4 equal KardexPrice, for example 800.
        /// </summary>
        public decimal Sell4Sood
        {
            get => Sell4 - KardexPrice;
            set
            {
                var currentSet = Sell4 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell4 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell4Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell4Sood));
            }
        }
        /// <summary>
        /// Slot 5 version of the same price shift.
        /// </summary>
        public decimal Sell5Sood
        {
            get => Sell5 - KardexPrice;
            set
            {
                var currentSet = Sell5 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell5 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell5Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell5Sood));
            }
        }
        /// <summary>
        /// Slot 6 version of the same price shift.
        /// </summary>
        public decimal Sell6Sood
        {
            get => Sell6 - KardexPrice;
            set
            {
                var currentSet = Sell6 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell6 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell6Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell6Sood));
            }
        }
        /// <summary>
        /// Slot 7 version of the same price shift.
        /// </summary>
        public decimal Sell7Sood
        {
            get => Sell7 - KardexPrice;
            set
            {
                var currentSet = Sell7 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell7 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell7Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell7Sood));
            }
        }
        /// <summary>
        /// Slot 8 version of the same price shift.
        /// </summary>
        public decimal Sell8Sood
        {
            get => Sell8 - KardexPrice;
            set
            {
                var currentSet = Sell8 - KardexPrice;
                var diff = value - currentSet;
                if (diff == 0)
                    return;
                Sell8 += diff;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell8Sood)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell8Sood));
            }
        }
        /// <summary>
        /// Stored profit percent for slot 1. Setting it reprices the slot: it stores the percent,
        /// turns it into an amount with Sood, moves Sell1 by way of Sell1Sood, then rounds the
        /// result down to Sell1Kasr.
        /// </summary>
        public decimal Sell1PercentSaved
        {
            get => FixDecimal(PriceRelationList1?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList1 == null)
                    return;
                // Profit keeps the percent as given, even when the rounding below moves the price
                // away from it.
                PriceRelationList1.Profit = value;
                // Reads the percent back through the getter, so Sood gets the FixDecimal result,
                // not the raw value. Example with SoodUp2Down off, KardexPrice 1000 and Sell1
                // 1150: Sood gives 200, and Sell1Sood's setter sees diff 50 and sets Sell1 to
                // 1200.
                Sell1Sood = Sood(KardexPrice, Sell1PercentSaved);
                // Sell1Sood + KardexPrice equals the Sell1 just set, so this is Sell1 rounded down
                // to a multiple of Sell1Kasr. In the example, a step of 100 keeps 1200, and a step
                // of 500 gives 1200 - 200 = 1000.
                var calcSell1 = SetKasr(Sell1Sood + KardexPrice, Sell1Kasr);
                // When rounding changes nothing, the setter ends here: only the Sell1 and
                // Sell1Sood notifications from above are raised, and no Sell1PercentSaved
                // notification is sent.
                if (Sell1 == calcSell1)
                    return;
                // Second write of Sell1 in this setter, raising Sell1 again. In the step 500
                // example, Sell1Sood afterwards reads 0 while Profit still holds 20.
                Sell1 = calcSell1;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell1PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell1PercentSaved));
            }
        }
        /// <summary>
        /// Slot 2 version: store Profit, apply Sood to KardexPrice through Sell2Sood, then round
        /// Sell2 to Sell2Kasr.
        /// </summary>
        public decimal Sell2PercentSaved
        {
            get => FixDecimal(PriceRelationList2?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList2 == null)
                    return;
                PriceRelationList2.Profit = value;
                Sell2Sood = Sood(KardexPrice, Sell2PercentSaved);
                var calcSell2 = SetKasr(Sell2Sood + KardexPrice, Sell2Kasr);
                if (Sell2 == calcSell2)
                    return;
                Sell2 = calcSell2;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell2PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell2PercentSaved));
            }
        }
        /// <summary>
        /// Slot 3 version of the same repricing. With Sell3Kasr 0, SetKasr leaves the price as
        /// Sell3Sood set it, so this setter always returns before its own notification.
        /// </summary>
        public decimal Sell3PercentSaved
        {
            get => FixDecimal(PriceRelationList3?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList3 == null)
                    return;
                PriceRelationList3.Profit = value;
                Sell3Sood = Sood(KardexPrice, Sell3PercentSaved);
                var calcSell3 = SetKasr(Sell3Sood + KardexPrice, Sell3Kasr);
                if (Sell3 == calcSell3)
                    return;
                Sell3 = calcSell3;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell3PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell3PercentSaved));
            }
        }
        /// <summary>
        /// Slot 4 version of the same repricing; with the slot null the setter returns before
        /// storing anything.
        /// </summary>
        public decimal Sell4PercentSaved
        {
            get => FixDecimal(PriceRelationList4?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList4 == null)
                    return;
                PriceRelationList4.Profit = value;
                Sell4Sood = Sood(KardexPrice, Sell4PercentSaved);
                var calcSell4 = SetKasr(Sell4Sood + KardexPrice, Sell4Kasr);
                if (Sell4 == calcSell4)
                    return;
                Sell4 = calcSell4;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell4PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell4PercentSaved));
            }
        }
        /// <summary>
        /// Slot 5 version of the same repricing chain.
        /// </summary>
        public decimal Sell5PercentSaved
        {
            get => FixDecimal(PriceRelationList5?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList5 == null)
                    return;
                PriceRelationList5.Profit = value;
                Sell5Sood = Sood(KardexPrice, Sell5PercentSaved);
                var calcSell5 = SetKasr(Sell5Sood + KardexPrice, Sell5Kasr);
                if (Sell5 == calcSell5)
                    return;
                Sell5 = calcSell5;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell5PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell5PercentSaved));
            }
        }
        /// <summary>
        /// Slot 6 version of the same repricing chain.
        /// </summary>
        public decimal Sell6PercentSaved
        {
            get => FixDecimal(PriceRelationList6?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList6 == null)
                    return;
                PriceRelationList6.Profit = value;
                Sell6Sood = Sood(KardexPrice, Sell6PercentSaved);
                var calcSell6 = SetKasr(Sell6Sood + KardexPrice, Sell6Kasr);
                if (Sell6 == calcSell6)
                    return;
                Sell6 = calcSell6;

                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell6PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell6PercentSaved));
            }
        }
        /// <summary>
        /// Slot 7 version of the same repricing chain.
        /// </summary>
        public decimal Sell7PercentSaved
        {
            get => FixDecimal(PriceRelationList7?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList7 == null)
                    return;
                PriceRelationList7.Profit = value;
                Sell7Sood = Sood(KardexPrice, Sell7PercentSaved);
                var calcSell7 = SetKasr(Sell7Sood + KardexPrice, Sell7Kasr);
                if (Sell7 == calcSell7)
                    return;
                Sell7 = calcSell7;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell7PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell7PercentSaved));
            }
        }
        /// <summary>
        /// Slot 8 version of the same repricing chain.
        /// </summary>
        public decimal Sell8PercentSaved
        {
            get => FixDecimal(PriceRelationList8?.Profit ?? 0, 18, 3);
            set
            {
                if (PriceRelationList8 == null)
                    return;
                PriceRelationList8.Profit = value;
                Sell8Sood = Sood(KardexPrice, Sell8PercentSaved);
                var calcSell8 = SetKasr(Sell8Sood + KardexPrice, Sell8Kasr);
                if (Sell8 == calcSell8)
                    return;
                Sell8 = calcSell8;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell8PercentSaved)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell8PercentSaved));
            }
        }
        /// <summary>
        /// Rounding step for slot 1. The setter stores it, then rounds the current Sell1 down to a
        /// multiple of it at once. A step of 0 or less leaves the price value unchanged but still
        /// reassigns it, which raises a Sell1 notification.
        /// </summary>
        public decimal Sell1Kasr
        {
            get => PriceRelationList1?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList1 == null)
                    return;
                // Stored before rounding, so later Sell1PercentSaved edits also round with the new
                // step.
                PriceRelationList1.KasrRial = value;
                // Example: Sell1 12,340 with step 100 becomes 12,300. The remainder is lost, so
                // setting a larger step and then a smaller one does not bring the old price back.
                Sell1 = SetKasr(Sell1, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell1Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell1Kasr));
            }
        }
        /// <summary>
        /// Slot 2 rounding step, applied to Sell2 right away through SetKasr.
        /// </summary>
        public decimal Sell2Kasr
        {
            get => PriceRelationList2?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList2 == null)
                    return;
                PriceRelationList2.KasrRial = value;
                Sell2 = SetKasr(Sell2, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell2Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell2Kasr));
            }
        }
        /// <summary>
        /// Slot 3 rounding step: Sell3 1,999 with step 1,000 becomes 1,000.
        /// </summary>
        public decimal Sell3Kasr
        {
            get => PriceRelationList3?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList3 == null)
                    return;
                PriceRelationList3.KasrRial = value;
                Sell3 = SetKasr(Sell3, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell3Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell3Kasr));
            }
        }
        /// <summary>
        /// Slot 4 rounding step, stored and then applied to Sell4.
        /// </summary>
        public decimal Sell4Kasr
        {
            get => PriceRelationList4?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList4 == null)
                    return;
                PriceRelationList4.KasrRial = value;
                Sell4 = SetKasr(Sell4, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell4Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell4Kasr));
            }
        }
        /// <summary>
        /// Slot 5 rounding step, stored and then applied to Sell5.
        /// </summary>
        public decimal Sell5Kasr
        {
            get => PriceRelationList5?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList5 == null)
                    return;
                PriceRelationList5.KasrRial = value;
                Sell5 = SetKasr(Sell5, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell5Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell5Kasr));
            }
        }
        /// <summary>
        /// Slot 6 rounding step, stored and then applied to Sell6.
        /// </summary>
        public decimal Sell6Kasr
        {
            get => PriceRelationList6?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList6 == null)
                    return;
                PriceRelationList6.KasrRial = value;
                Sell6 = SetKasr(Sell6, value);


                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell6Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell6Kasr));
            }
        }
        /// <summary>
        /// Slot 7 rounding step, stored and then applied to Sell7.
        /// </summary>
        public decimal Sell7Kasr
        {
            get => PriceRelationList7?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList7 == null)
                    return;
                PriceRelationList7.KasrRial = value;
                Sell7 = SetKasr(Sell7, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell7Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell7Kasr));
            }
        }
        /// <summary>
        /// Slot 8 rounding step, stored and then applied to Sell8.
        /// </summary>
        public decimal Sell8Kasr
        {
            get => PriceRelationList8?.KasrRial ?? 0;
            set
            {
                if (PriceRelationList8 == null)
                    return;

                PriceRelationList8.KasrRial = value;
                Sell8 = SetKasr(Sell8, value);
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sell8Kasr)));
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                        }, nameof(Sell8Kasr));
            }
        }
        /// <summary>
        /// Raised only through UiInvokerHolder.Instance.RunOnUiThread from the setters above;
        /// nothing raises it for KardexPrice, DiscountPrice or the SellNPercent values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        /// <summary>
        /// Builds the row from a container holding the product and its price entries. The whole
        /// body sits inside one try, so an exception is logged and leaves the object partly filled:
        /// values set before the failure stay, and later slots stay null.
        /// </summary>
        public ProductPriceReportBusiness(ProductPriceReportContainer container, ProductPriceReportConfig config)
        {
            try
            {
                Config = config;

                // A null container or Product leaves the product fields at their defaults; Config
                // has already been set.
                if (container?.Product != null)
                {
                    Guid = container.Product.Guid;
                    IdProduct = container.Product.IdProduct;
                    Name = container.Product.Name;
                    Description = container.Product.Description;
                    GuidVahed = container.Product.GuidVahed;
                    VahedName = container.Product.VahedName;
                    DiscountPercent = container.Product.DiscountPercent;
                }
                // A null or empty entry list leaves KardexPrice at 0 and every slot null.
                if (container?.PriceRelationList?.Any() ?? false)
                {
                    // Only the first entry's KardexPrice is used for all slots; the KardexPrice of
                    // the other entries is not read.
                    KardexPrice = container.PriceRelationList.FirstOrDefault().KardexPrice;
                    // The index only limits how many slots are filled. Slot k is filled when some
                    // entry has an Ordinal of at least k, and it is filled from the entry whose Ordinal
                    // is k, not from position k. With two entries of ordinals 1 and 5, slots 1 and 5
                    // are set and slots 2 to 4 are null. Ordinals past the eighth are ignored.
                    for (var i = 0; i < container.PriceRelationList.Max(q => q.Ordinal); i++)
                    {
                        // Only indices 0 to 7 match a branch, so higher iterations do nothing. A
                        // largest Ordinal of 0 or less runs no iteration at all.
                        if (i == 0)
                        {
                            // SingleOrDefault throws when two entries share Ordinal 1; the outer
                            // catch logs it and the remaining slots stay null. No entry with
                            // Ordinal 1 gives null.
                            PriceRelationList1 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 1);
                            // Computed right after the assignment, so Sell1 reads the new slot's
                            // price; with the slot null, Sell1 reads 0.
                            _sell1Percent = CalcSoodPercent(Sell1, KardexPrice);
                        }

                        if (i == 1)
                        {
                            PriceRelationList2 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 2);
                            _sell2Percent = CalcSoodPercent(Sell2, KardexPrice);
                        }

                        if (i == 2)
                        {
                            PriceRelationList3 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 3);
                            _sell3Percent = CalcSoodPercent(Sell3, KardexPrice);
                        }

                        if (i == 3)
                        {
                            PriceRelationList4 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 4);
                            _sell4Percent = CalcSoodPercent(Sell4, KardexPrice);
                        }

                        if (i == 4)
                        {
                            PriceRelationList5 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 5);
                            _sell5Percent = CalcSoodPercent(Sell5, KardexPrice);
                        }

                        if (i == 5)
                        {
                            PriceRelationList6 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 6);
                            _sell6Percent = CalcSoodPercent(Sell6, KardexPrice);
                        }

                        if (i == 6)
                        {
                            PriceRelationList7 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 7);
                            _sell7Percent = CalcSoodPercent(Sell7, KardexPrice);
                        }

                        if (i == 7)
                        {
                            PriceRelationList8 = container.PriceRelationList.SingleOrDefault(q => q.Ordinal == 8);
                            _sell8Percent = CalcSoodPercent(Sell8, KardexPrice);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Swallowed after logging, so the caller gets an object back even when the
                // container data could not be read.
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Rounds p to a multiple of kasr by removing the remainder. For positive p that rounds
        /// down: 1250 with 100 gives 1200. C# decimal % keeps the sign of p, so a negative p moves
        /// toward zero: -1250 gives -1200.
        /// </summary>
        private decimal SetKasr(decimal p, decimal kasr)
        {
            try
            {
                // A step of 0 or less means no rounding, which also keeps % from dividing by zero.
                if (kasr <= 0)
                    return p;
                return p - (p % kasr);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // Reached only when the calculation threw; the caller then assigns 0 as the price.
            return 0;
        }
        /// <summary>
        /// Turns a percent into an amount to add to price, which is KardexPrice in every caller
        /// here. Config.SoodUp2Down picks what the percent is a share of: when off, the price
        /// itself; when on, the final selling price. CalcSoodPercent is the inverse in each mode.
        /// </summary>
        private decimal Sood(decimal price, decimal percent)
        {
            try
            {
                // Example with the flag off: price 800 and percent 25 give 200, with no rounding
                // applied.
                if (!Config.SoodUp2Down)
                    return price * (percent / 100);
                // At 100 percent or more, the formula below would divide by zero or turn negative,
                // so 0 is returned and the selling price stays at price.
                if (percent >= 100)
                    return 0;
                if ((1 - percent / 100) <= 0)
                    return 0;
                // Solves amount / (price + amount) = percent / 100 and rounds to whole units;
                // Math.Round on a decimal rounds midpoints to even. Example: price 800 and percent
                // 20 give 800 * (1 / 0.8 - 1) = 200, so selling at 1000 keeps 20 percent of 1000.
                var id = Math.Round(price * (1 / (1 - (percent / 100)) - 1), 0);
                return id;
            }
            catch (Exception e)
            {
                // Failures, such as Config being null, give an amount of 0.
                Log.Error(e, "");
                return 0;
            }
        }
        /// <summary>
        /// Inverse of Sood: finds the percent that sell represents over kardex under the same
        /// Config.SoodUp2Down mode, rounded to three decimals. It is called only from the
        /// constructor.
        /// </summary>
        private decimal CalcSoodPercent(decimal sell, decimal kardex)
        {
            try
            {
                if (Config.SoodUp2Down)
                {
                    // Selling prices of 0 or less give 0 percent instead of dividing by zero.
                    if (sell <= 0)
                        return 0;
                    // Share of the selling price: sell 1000 and kardex 800 give 20.
                    return Math.Round(100 * (sell - kardex) / sell, 3);
                }
                else
                {
                    // Non-positive kardex gives 0 percent instead of dividing by zero.
                    if (kardex <= 0)
                        return 0;
                    // Share of kardex: sell 1000 and kardex 800 give 25, so the same pair reads
                    // differently in the two modes.
                    return Math.Round(100 * (sell - kardex) / kardex, 3);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // Reached only after an exception was logged.
            return 0;

        }
        /// <summary>
        /// Writes the edited slots of each row back to its product and saves the product,
        /// collecting every save result into one ReturnedSaveFuncInfo. Rows are handled one at a
        /// time in order. An exception stops the loop, is logged and added to the result, and rows
        /// after it are not processed.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<ProductPriceReportBusiness> items, CancellationToken token = default, EnSystem system = EnSystem.SynotoAccounting)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                // Null or empty input returns an empty result without loading or saving anything.
                if (!items?.Any() ?? true)
                    return result;

                foreach (var item in items)
                {
                    // Loads the product fresh for each row by the row's Guid. The row's own
                    // product fields, such as Name, are not written back.
                    var prd = await ProductBusiness.GetAsync(contextGuid, item.Guid, token);

                    // Only slots with a positive price are added. A null slot reads 0 through
                    // Sell1, so PriceRelationList1 is dereferenced only when it exists. Five
                    // values go into a new relation for contextGuid; the Ordinal is not carried
                    // over.
                    if (item.Sell1 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList1.Price,
                            Quantity = item.PriceRelationList1.Quantity,
                            KasrRial = item.PriceRelationList1.KasrRial,
                            Profit = item.PriceRelationList1.Profit,
                            PriceLevelGuid = item.PriceRelationList1.PriceLevelGuid
                        });

                    // Slot 2 follows the same rule: positive Sell2 only, copying the same five
                    // values.
                    if (item.Sell2 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList2.Price,
                            Quantity = item.PriceRelationList2.Quantity,
                            KasrRial = item.PriceRelationList2.KasrRial,
                            Profit = item.PriceRelationList2.Profit,
                            PriceLevelGuid = item.PriceRelationList2.PriceLevelGuid
                        });

                    if (item.Sell3 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList3.Price,
                            Quantity = item.PriceRelationList3.Quantity,
                            KasrRial = item.PriceRelationList3.KasrRial,
                            Profit = item.PriceRelationList3.Profit,
                            PriceLevelGuid = item.PriceRelationList3.PriceLevelGuid
                        });

                    if (item.Sell4 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList4.Price,
                            Quantity = item.PriceRelationList4.Quantity,
                            KasrRial = item.PriceRelationList4.KasrRial,
                            Profit = item.PriceRelationList4.Profit,
                            PriceLevelGuid = item.PriceRelationList4.PriceLevelGuid
                        });

                    if (item.Sell5 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList5.Price,
                            Quantity = item.PriceRelationList5.Quantity,
                            KasrRial = item.PriceRelationList5.KasrRial,
                            Profit = item.PriceRelationList5.Profit,
                            PriceLevelGuid = item.PriceRelationList5.PriceLevelGuid
                        });

                    if (item.Sell6 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList6.Price,
                            Quantity = item.PriceRelationList6.Quantity,
                            KasrRial = item.PriceRelationList6.KasrRial,
                            Profit = item.PriceRelationList6.Profit,
                            PriceLevelGuid = item.PriceRelationList6.PriceLevelGuid
                        });

                    if (item.Sell7 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList7.Price,
                            Quantity = item.PriceRelationList7.Quantity,
                            KasrRial = item.PriceRelationList7.KasrRial,
                            Profit = item.PriceRelationList7.Profit,
                            PriceLevelGuid = item.PriceRelationList7.PriceLevelGuid
                        });

                    // Slot 8 is the last one checked. Slots with a price of 0 or less are not
                    // passed on at all.
                    if (item.Sell8 > 0)
                        prd.AddToPriceList(new ProductPriceRelationBusiness(contextGuid)
                        {
                            Price = item.PriceRelationList8.Price,
                            Quantity = item.PriceRelationList8.Quantity,
                            KasrRial = item.PriceRelationList8.KasrRial,
                            Profit = item.PriceRelationList8.Profit,
                            PriceLevelGuid = item.PriceRelationList8.PriceLevelGuid
                        });
                    // Fetched for each product, so SaveAsync gets that product's technical list
                    // keyed by its Guid.
                    var prdTechnical = await prd.GetPrdTechnicalListAsync(system, token);

                    // A null technical list is stored as a null entry under the product's Guid
                    // rather than left out of the dictionary.
                    Dictionary<Guid, List<PrdTechnicalBusiness>> technicalDic = new Dictionary<Guid, List<PrdTechnicalBusiness>>{
                        { prd.Guid, prdTechnical != null ? prdTechnical.ToList() : null! }
                    };

                    // Barcodes for this single product, keyed the same way as the technical list.
                    var barcodes = await BarcodeBusiness.GetByPrdGuidAsync(contextGuid, new List<Guid> { prd.Guid }, token);

                    var barcodesDic = new Dictionary<Guid, List<BarcodeBusiness>>() {
                        { prd.Guid,barcodes }
                    }; 

                    // Marks the product as changed, with the current local time and the Modified
                    // status, before saving.
                    prd.Modified = DateTime.Now;
                    prd.ServerStatus = ServerStatusForClient.Modified;
                    // Each product is saved inside the loop, and its result is added right away,
                    // before the next row is loaded.
                    result.AddReturnedValue(await prd.SaveAsync(true, 0, token, system, true, technicalDictionary: technicalDic, barcodeDictionary: barcodesDic));

                }
            }
            catch (Exception e)
            {
                // The exception itself is added to the result, so callers see the failure in the
                // returned object rather than as a thrown exception.
                Log.Error(e, "");
                result.AddReturnedValue(e);
            }
            return result;
        }
    }
}
