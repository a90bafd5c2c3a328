/*
 * Holds one product's row for batch pricing, and writes edited rows back to the product records.
 * Each row has eight numbered sell prices, and each price has a Qt price, a Percent, a Sood, a
 * PercentSaved and a Kasr value; the row also carries plain product details. Each of these tier
 * values sits in a backing field behind a setter that stores the value. When someone is subscribed
 * and UiInvokerHolder.Instance exists, the setter also raises PropertyChanged through that
 * invoker. SaveRangeAsync loads each row's product through ProductBusiness, copies the tier values
 * onto it and saves it, collecting all results and any caught exception into one
 * ReturnedSaveFuncInfo.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable disable
namespace EntityCache.Business
{
    /// <summary>
    /// این کلاس مبلغ کسر و اضافه بهای کالا را در خود ذخیره میکند
    /// </summary>
    public partial class ProductPriceReportBusiness : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for Sell1 to Sell8. Writing a field directly instead of its property
        /// stores the value without scheduling any PropertyChanged notification.
        /// </summary>
        private decimal _sell1;
        private decimal _sell2;
        private decimal _sell3;
        private decimal _sell4;
        private decimal _sell5;
        private decimal _sell6;
        private decimal _sell7;
        private decimal _sell8;
        /// <summary>
        /// Backing fields for the PercentSaved values. SaveRangeAsync does not read these, so they
        /// only reach PropertyChanged subscribers.
        /// </summary>
        private decimal _sell1PercentSaved;
        private decimal _sell2PercentSaved;
        private decimal _sell3PercentSaved;
        private decimal _sell4PercentSaved;
        private decimal _sell5PercentSaved;
        private decimal _sell6PercentSaved;
        private decimal _sell7PercentSaved;
        private decimal _sell8PercentSaved;
        /// <summary>
        /// Backing fields for the Kasr amounts. SaveRangeAsync copies them to the product's
        /// SellKasr slots with no test on their value.
        /// </summary>
        private decimal _sell1Kasr;
        private decimal _sell2Kasr;
        private decimal _sell3Kasr;
        private decimal _sell4Kasr;
        private decimal _sell5Kasr;
        private decimal _sell6Kasr;
        private decimal _sell7Kasr;
        private decimal _sell8Kasr;
        /// <summary>
        /// Backing fields for the Sood values. SaveRangeAsync falls back to these for the product's
        /// SellSood slots only when the matching Percent is not above zero.
        /// </summary>
        private decimal _sell1Sood;
        private decimal _sell2Sood;
        private decimal _sell3Sood;
        private decimal _sell4Sood;
        private decimal _sell5Sood;
        private decimal _sell6Sood;
        private decimal _sell7Sood;
        private decimal _sell8Sood;
        /// <summary>
        /// Backing fields for the Percent values. A value above zero takes precedence over the
        /// matching Sood when SaveRangeAsync fills the product's SellSood slots.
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
        /// Backing fields for the Qt prices. SaveRangeAsync copies them as they are; nothing in
        /// this class derives them from Sell1 to Sell8.
        /// </summary>
        private decimal _sell1Qt;
        private decimal _sell2Qt;
        private decimal _sell3Qt;
        private decimal _sell4Qt;
        private decimal _sell5Qt;
        private decimal _sell6Qt;
        private decimal _sell7Qt;
        private decimal _sell8Qt;

        /// <summary>
        /// Setters read this event twice. A null check decides whether the UI invoker is called at
        /// all, and the queued lambda checks it again with ?. before raising. Plain auto-properties
        /// such as KardexPrice, the BPercent values and the SellNPercentKardex values never raise
        /// it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ردیف در جدول کالا
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// کد کالا
        /// </summary>
        public string IdProduct { get; set; }
        /// <summary>
        /// نام کالا
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// توضیح کالا
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// گروه کالا
        /// </summary>
        public Guid GuidGroup { get; set; }
        /// <summary>
        /// واحد کالا
        /// </summary>
        public Guid GuidVahed { get; set; }
        /// <summary>
        /// نام واحد درشت
        /// </summary>
        public string VahedName { get; set; }
        /// <summary>
        /// بهای کالا بر مبنای واحد درشت
        /// </summary>
        public decimal KardexPrice { get; set; }
        /// <summary>
        /// مبلغ قیمت فروش 1
        /// </summary>
        public decimal Sell1
        {
            // Returns the stored value directly; nothing is recomputed from KardexPrice or the
            // percent fields when the getter is read.
            get => _sell1;
            set
            {
                // The value is stored before any notification is scheduled, so a handler that
                // reads Sell1 back gets the new price.
                _sell1 = value;
                // Both guards must pass for a notification. With no subscriber the UI invoker is
                // never called. When UiInvokerHolder.Instance is null, the price is kept silently
                // and no handler is told.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The ?. re-check is needed because the delegate may run after the
                                // last handler has detached; nameof keeps the event name in step
                                // if the property is renamed.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell1)));
                            }
                            catch (Exception er)
                            {
                                // A handler exception is logged with an empty message and
                                // swallowed here, so it goes no further than this callback.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell1));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 2
        /// </summary>
        public decimal Sell2
        {
            get => _sell2;
            set
            {
                // SaveRangeAsync copies this to the product's Sell2 without any test, so a zero
                // left here overwrites the stored price with zero.
                _sell2 = value;
                // There is no equality check before this guard, so assigning the same price again
                // still schedules a new notification.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The event args carry only the name Sell2. A handler reads the
                                // value through the getter, which by then may already hold a later
                                // assignment.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell2)));
                            }
                            catch (Exception er)
                            {
                                // Only exceptions thrown by handlers are caught here. A throw from
                                // RunOnUiThread itself happens outside this try and reaches
                                // whoever set Sell2.
                                Log.Error(er, "");
                            }
                        }, nameof(Sell2));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 3
        /// </summary>
        public decimal Sell3
        {
            get => _sell3;
            set
            {
                // Example: Sell3 = 150000 with a subscriber and an invoker present stores 150000
                // here. RunOnUiThread then receives the lambda and "Sell3", and when it runs,
                // handlers get PropertyName "Sell3".
                _sell3 = value;
                // Setting Sell3 does not touch Sell3Qt, Sell3Percent or Sell3Sood; each related
                // value must be assigned on its own.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The same property name is passed as the event name here and as
                                // the second argument of RunOnUiThread below.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell3)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell3));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 4
        /// </summary>
        public decimal Sell4
        {
            get => _sell4;
            set
            {
                // Before anything subscribes, setting Sell4 changes only the field; the getter
                // still returns the latest value to later readers.
                _sell4 = value;
                // Filling a whole row while subscribed queues one callback per assigned property,
                // so setting all eight prices schedules eight separate notifications.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised inside the lambda that RunOnUiThread was given, not
                                // directly on the setter's own call stack.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell4)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell4));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 5
        /// </summary>
        public decimal Sell5
        {
            get => _sell5;
            set
            {
                // The stored value is written unchanged into the product's Sell5 during
                // SaveRangeAsync; no rounding or unit conversion is applied.
                _sell5 = value;
                // If UiInvokerHolder.Instance is still null, for example before a UI has
                // registered one, the value stays stored but no event is raised for it.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell5)));
                            }
                            catch (Exception er)
                            {
                                // The empty message template means the log entry carries only the
                                // exception itself.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell5));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 6
        /// </summary>
        public decimal Sell6
        {
            get => _sell6;
            set
            {
                // Negative values are stored as given; this setter applies no range check.
                _sell6 = value;
                // The subscriber check happens on the setter's thread, while the actual raise
                // happens wherever the invoker runs the lambda.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers get this object as sender, so one handler can serve
                                // many rows and tell them apart by sender.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell6)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell6));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 7
        /// </summary>
        public decimal Sell7
        {
            get => _sell7;
            set
            {
                // Assignments from any thread end up here, and the event itself is only raised
                // inside the invoker's callback.
                _sell7 = value;
                // Without the outer check, a delegate would be built and handed to the invoker
                // even when no one is listening.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // nameof(Sell7) is evaluated at compile time, so the string cannot
                                // drift from the property name.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell7)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell7));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 8
        /// </summary>
        public decimal Sell8
        {
            get => _sell8;
            set
            {
                // This is the last of the eight prices. SaveRangeAsync copies Sell1 to Sell8 as a
                // block before it handles the Qt prices.
                _sell8 = value;
                // Any two assignments in a row queue two callbacks, even when the second one
                // repeats the first value.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell8)));
                            }
                            catch (Exception er)
                            {
                                // Swallowing here keeps one failing handler from surfacing out of
                                // the UI-thread callback; handlers subscribed after it may not run
                                // for this raise.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell8));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 1 به واحد ریز
        /// </summary>
        public decimal Sell1Qt
        {
            get => _sell1Qt;
            set
            {
                // Copied to the product's Sell1Qt on save. Setting Sell1 here does not change
                // Sell1Qt, nor the reverse, so the two can disagree if only one is edited.
                _sell1Qt = value;
                // Qt prices notify under the same two guards as the main prices, so they refresh
                // only when a subscriber and an invoker both exist.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers watching Sell1Qt get their own notification, separate
                                // from any raised for Sell1.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell1Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell1Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 2 به واحد ریز
        /// </summary>
        public decimal Sell2Qt
        {
            get => _sell2Qt;
            set
            {
                // Zero here becomes the product's Sell2Qt on save, because the copy in
                // SaveRangeAsync has no condition.
                _sell2Qt = value;
                // With no invoker registered the new Qt price is kept but never announced.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The property name is the only payload, so handlers must read
                                // Sell2Qt back to get the value.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell2Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell2Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 3 به واحد ریز
        /// </summary>
        public decimal Sell3Qt
        {
            get => _sell3Qt;
            set
            {
                // Stored as given; nothing checks the value against Sell3 or KardexPrice.
                _sell3Qt = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised inside the delegate handed to RunOnUiThread; when that
                                // delegate runs is up to the invoker.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell3Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell3Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 4 به واحد ریز
        /// </summary>
        public decimal Sell4Qt
        {
            get => _sell4Qt;
            set
            {
                // Example: Sell4Qt = 12500 stores 12500. SaveRangeAsync later writes 12500 into
                // the product's Sell4Qt whether or not Sell4 was changed.
                _sell4Qt = value;
                // Reassigning the current value still notifies, because no comparison is made with
                // the old field value.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell4Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell4Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 5 به واحد ریز
        /// </summary>
        public decimal Sell5Qt
        {
            get => _sell5Qt;
            set
            {
                // Negative or zero Qt prices pass through unchanged to the product's Sell5Qt on
                // save.
                _sell5Qt = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The ?. guards against the handler list becoming empty between
                                // scheduling and running.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell5Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell5Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 6 به واحد ریز
        /// </summary>
        public decimal Sell6Qt
        {
            get => _sell6Qt;
            set
            {
                // Each set queues its own callback; setting both Sell6 and Sell6Qt schedules two
                // notifications.
                _sell6Qt = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The event carries only this property's name; handlers that need
                                // the Sell6 price must read it separately.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell6Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell6Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 7 به واحد ریز
        /// </summary>
        public decimal Sell7Qt
        {
            get => _sell7Qt;
            set
            {
                // There is no link to Sell7 here; the save copies whatever both fields hold.
                _sell7Qt = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell7Qt)));
                            }
                            catch (Exception er)
                            {
                                // Logged and dropped, so the setter's caller never learns that a
                                // handler failed.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell7Qt));
            }
        }
        /// <summary>
        /// مبلغ قیمت فروش 8 به واحد ریز
        /// </summary>
        public decimal Sell8Qt
        {
            get => _sell8Qt;
            set
            {
                // This is the last Qt price copied by SaveRangeAsync before it handles the Percent
                // and Sood values.
                _sell8Qt = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised as Sell8Qt; the second argument to RunOnUiThread repeats
                                // the same name.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell8Qt)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell8Qt));
            }
        }
        /// <summary>
        /// درصد سود فروش پنجم
        /// </summary>
        public decimal BPercent1 { get; set; }
        /// <summary>
        /// درصد سود فروش ششم
        /// </summary>
        public decimal BPercent2 { get; set; }
        /// <summary>
        /// درصد سود فروش هفتم
        /// </summary>
        public decimal BPercent3 { get; set; }
        /// <summary>
        /// درصد سود فروش هشتم
        /// </summary>
        public decimal BPercent4 { get; set; }
        /// <summary>
        /// درصد تخفیف پیش فرض
        /// </summary>
        public decimal DiscountPercent { get; set; }
        /// <summary>
        /// مبلغ تخفیف پیش فرض
        /// </summary>
        public decimal DiscountPrice { get; set; }

        /// <summary>
        /// مقدار درصد سود و زیان قیمت نسبسبت به قیتی
        /// که کالا ضرر کرده باشد منفی و درصد سود را هم مثبت ذخیره میکند
        /// میرود
        /// </summary>
        public decimal Sell1PercentKardex { get; set; }
        /// <summary>
        /// The SellNPercentKardex values are plain auto-properties: they raise no notification, and
        /// SaveRangeAsync does not copy them to the product.
        /// </summary>
        public decimal Sell2PercentKardex { get; set; }
        public decimal Sell3PercentKardex { get; set; }
        public decimal Sell4PercentKardex { get; set; }
        public decimal Sell5PercentKardex { get; set; }
        public decimal Sell6PercentKardex { get; set; }
        public decimal Sell7PercentKardex { get; set; }
        public decimal Sell8PercentKardex { get; set; }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell1Percent
        {
            // Returns the stored percent as is; nothing is recomputed from Sell1 or KardexPrice
            // here.
            get => _sell1Percent;
            set
            {
                // In SaveRangeAsync this value wins when it is above zero. For example, 15 here
                // with 20000 in Sell1Sood writes 15 into the product's SellSood1.
                _sell1Percent = value;
                // Without a subscriber only the field changes, and the percent still reaches the
                // save path through the getter.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell1Percent)));
                            }
                            catch (Exception er)
                            {
                                // Handler failures are logged and go no further than this
                                // callback.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell1Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell2Percent
        {
            get => _sell2Percent;
            set
            {
                // Zero here lets Sell2Sood decide the product's SellSood2, but only if Sell2Sood
                // is above zero.
                _sell2Percent = value;
                // A null UiInvokerHolder.Instance leaves the new percent unannounced, though it is
                // still stored.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised with the name Sell2Percent, which handlers use to tell it
                                // apart from Sell2Sood.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell2Percent)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell2Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell3Percent
        {
            get => _sell3Percent;
            set
            {
                // A negative percent is stored here but never reaches the product. SaveRangeAsync
                // then tests Sell3Sood, and if that is not positive either, SellSood3 stays as it
                // was loaded.
                _sell3Percent = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers see this object as sender and only the name in the
                                // args.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell3Percent)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell3Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell4Percent
        {
            get => _sell4Percent;
            set
            {
                // Example: 0 here and 4000 in Sell4Sood make SaveRangeAsync write 4000 into
                // SellSood4; 8 here would have written 8 instead.
                _sell4Percent = value;
                // Repeated assignments each queue a callback, with no de-duplication.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The ?. covers handlers removed between the outer null check and
                                // this raise.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell4Percent)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell4Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell5Percent
        {
            get => _sell5Percent;
            set
            {
                // Values above zero go into the product's SellSood5 on save, and Sell5Sood is then
                // ignored for that slot.
                _sell5Percent = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell5Percent)));
                            }
                            catch (Exception er)
                            {
                                // The empty log message leaves the exception as the only detail
                                // recorded.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell5Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell6Percent
        {
            get => _sell6Percent;
            set
            {
                // Setting this does not change Sell6 or Sell6Sood; each is stored and notified on
                // its own.
                _sell6Percent = value;
                // The subscriber check comes first, so the invoker is looked up only when someone
                // is listening.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // nameof ties the event name to this property at compile time.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell6Percent)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell6Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell7Percent
        {
            get => _sell7Percent;
            set
            {
                // Fractional percents are kept at full decimal precision; no rounding happens here
                // or on save.
                _sell7Percent = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell7Percent)));
                            }
                            catch (Exception er)
                            {
                                // A handler exception stops at this catch and is logged, not
                                // rethrown.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell7Percent));
            }
        }

        /// <summary>
        /// محاسبه درصد سود بر اساس قیمت همین فایل
        /// این قیمت محاسبه نمی شود
        /// </summary>
        public decimal Sell8Percent { 
            get =>  _sell8Percent;
            set {
                // This is the eighth percent. Above zero, it decides the product's SellSood8
                // regardless of Sell8Sood.
                _sell8Percent = value;
                // Both the subscriber check and the invoker check must pass for a notification to
                // be scheduled.
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised on whatever thread the invoker uses to run the lambda.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell8Percent)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell8Percent));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell1Sood
        {
            get => _sell1Sood;
            set
            {
                // Consulted by SaveRangeAsync only when Sell1Percent is zero or negative. Then a
                // value above zero here becomes SellSood1; zero or less leaves the product's
                // SellSood1 as loaded.
                _sell1Sood = value;
                // Nothing recomputes this amount when Sell1 or KardexPrice change; callers set it
                // themselves.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised with the name Sell1Sood, separate from any notification
                                // for Sell1Percent.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell1Sood)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell1Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell2Sood
        {
            get => _sell2Sood;
            set
            {
                // Example: Sell2Percent 0 and Sell2Sood 25000 write 25000 into SellSood2.
                // Sell2Percent 3 with the same Sood writes 3.
                _sell2Sood = value;
                // With no invoker registered, the amount is stored but no handler hears of it.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers read the value back through the getter; the args hold
                                // only the name.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell2Sood)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell2Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell3Sood
        {
            get => _sell3Sood;
            set
            {
                // Negative amounts are stored here but skipped by SaveRangeAsync, which writes a
                // Sood only when it is above zero.
                _sell3Sood = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell3Sood)));
                            }
                            catch (Exception er)
                            {
                                // Logged and swallowed, so a failing handler does not reach the
                                // setter's caller.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell3Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell4Sood
        {
            get => _sell4Sood;
            set
            {
                // The same slot on the product, SellSood4, receives either Sell4Percent or this
                // amount, chosen by which one is positive first.
                _sell4Sood = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The ?. protects against the handler list being emptied before
                                // the callback runs.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell4Sood)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell4Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell5Sood
        {
            get => _sell5Sood;
            set
            {
                // Zero here together with a non-positive Sell5Percent means SaveRangeAsync leaves
                // SellSood5 untouched.
                _sell5Sood = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The name passed to the args and to RunOnUiThread is the same
                                // nameof value.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell5Sood)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell5Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell6Sood
        {
            get => _sell6Sood;
            set
            {
                // Each assignment queues its own notification, even when the value has not
                // changed.
                _sell6Sood = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers get this row as sender, so one handler can serve every
                                // row in a grid.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell6Sood)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell6Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell7Sood
        {
            get => _sell7Sood;
            set
            {
                // Stored without checks. Whether the save uses it depends on Sell7Percent being
                // zero or less.
                _sell7Sood = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell7Sood)));
                            }
                            catch (Exception er)
                            {
                                // Only handler exceptions are caught; a throw from RunOnUiThread
                                // itself would reach the caller of the setter.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell7Sood));
            }
        }

        /// <summary>
        /// جمع سود و زیان
        /// مبلغ فروش منهای مبلغ خرید
        /// میباشد
        /// </summary>
        public decimal Sell8Sood
        {
            get => _sell8Sood;
            set
            {
                // This is the last Sood value. With Sell8Percent above zero it is ignored on save.
                _sell8Sood = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised inside the delegate handed to the invoker, not
                                // synchronously on the setter's own stack.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell8Sood)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell8Sood));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell1PercentSaved
        {
            get => _sell1PercentSaved;
            set
            {
                // SaveRangeAsync never reads the PercentSaved values, so a change here only
                // reaches PropertyChanged subscribers and is not written to the product.
                _sell1PercentSaved = value;
                // Notification follows the same two guards; without an invoker the value is kept
                // and nothing is raised.
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers receive the name Sell1PercentSaved only and must read
                                // the value back.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell1PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell1PercentSaved));
            }
        }


        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell2PercentSaved
        {
            get => _sell2PercentSaved;
            set
            {
                // Stored as given; no derivation from Sell2 or the product's own price happens in
                // this class.
                _sell2PercentSaved = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The ?. covers the case where all handlers detached before the
                                // lambda ran.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell2PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell2PercentSaved));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell3PercentSaved
        {
            get => _sell3PercentSaved;
            set
            {
                // Changing this value has no effect on Sell3Percent or on anything SaveRangeAsync
                // saves.
                _sell3PercentSaved = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell3PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                // A handler failure is logged with an empty message and then
                                // dropped.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell3PercentSaved));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell4PercentSaved
        {
            get => _sell4PercentSaved;
            set
            {
                // Reassigning the same value still queues a notification, because there is no
                // comparison.
                _sell4PercentSaved = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // nameof keeps this name aligned with the property.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell4PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell4PercentSaved));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell5PercentSaved
        {
            get => _sell5PercentSaved;
            set
            {
                // Display-only in this class: the save path copies prices, Qt prices, Percent or
                // Sood values, and Kasr amounts, but not PercentSaved.
                _sell5PercentSaved = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised with this row as sender.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell5PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell5PercentSaved));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell6PercentSaved
        {
            get => _sell6PercentSaved;
            set
            {
                // Negative values are kept as given; no range is enforced.
                _sell6PercentSaved = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The raise happens wherever the invoker runs the delegate.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell6PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell6PercentSaved));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell7PercentSaved
        {
            get => _sell7PercentSaved;
            set
            {
                // The value is stored before any subscriber or invoker check, so it is kept even
                // when no notification follows.
                _sell7PercentSaved = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell7PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                // Exceptions from handlers stop here and are logged.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell7PercentSaved));
            }
        }

        /// <summary>
        /// این قیمت از جدول کالا برداشته شده است
        /// درصد سود بین قیمت فروش من و قیمت فروش کالا در جدول کالا 
        /// </summary>
        public decimal Sell8PercentSaved
        {
            get => _sell8PercentSaved;
            set
            {
                // This is the last PercentSaved value; like the other seven, it is not part of the
                // saved product.
                _sell8PercentSaved = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The args carry only the property name; the value is read from
                                // the getter.
                                PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell8PercentSaved)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell8PercentSaved));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell1Kasr
        {
            get => _sell1Kasr;
            set
            {
                // Copied to the product's SellKasr1 on every save, zero and negative values
                // included, unlike the Sood slots, which skip values that are not positive.
                _sell1Kasr = value;
                // Without a subscriber the value is stored and no callback is queued.
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised under the name Sell1Kasr through the UI invoker.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell1Kasr)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell1Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell2Kasr
        {
            get => _sell2Kasr;
            set
            {
                // Zero here sets the product's SellKasr2 to zero on save, whatever amount it held
                // before.
                _sell2Kasr = value;
                // A null invoker means the amount is kept but no handler is notified.
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Handlers must read Sell2Kasr through the getter; the args carry
                                // only the name.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell2Kasr)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell2Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell3Kasr
        {
            get => _sell3Kasr;
            set
            {
                // Example: Sell3Kasr = -2000 is stored as -2000 and written as -2000 into
                // SellKasr3; no sign check happens here or on save.
                _sell3Kasr = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)

                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell3Kasr)));
                            }
                            catch (Exception er)
                            {
                                // The catch logs the exception with an empty message and does not
                                // rethrow.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell3Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell4Kasr
        {
            get => _sell4Kasr;
            set
            {
                // Setting this does not adjust Sell4; the amount and the price are saved
                // independently.
                _sell4Kasr = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The ?. re-check guards against handlers removed before the
                                // callback ran.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell4Kasr)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell4Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell5Kasr
        {
            get => _sell5Kasr;
            set
            {
                // Each assignment schedules its own callback, even when it repeats the current
                // value.
                _sell5Kasr = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // nameof ties the event name to the property at compile time.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell5Kasr)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell5Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell6Kasr
        {
            get => _sell6Kasr;
            set
            {
                // Stored without validation and copied unchanged on save.
                _sell6Kasr = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised on whatever thread the invoker runs the lambda.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell6Kasr)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell6Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell7Kasr
        {
            get => _sell7Kasr;
            set
            {
                // The value lands in the product's SellKasr7 unconditionally during
                // SaveRangeAsync.
                _sell7Kasr = value;
                if (PropertyChanged != null)

                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell7Kasr)));
                            }
                            catch (Exception er)
                            {
                                // Handler failures are swallowed after logging.
                                Log.Error(er, "");
                            }

                        }, nameof(Sell7Kasr));
            }
        }

        /// <summary>
        /// NDP مبلغ عدد اضافه یا کسر شده از قیمت فروش
        /// در جدول کد کالای
        /// </summary>
        public decimal Sell8Kasr
        {
            get => _sell8Kasr;
            set
            {
                // This is the last Kasr amount; SaveRangeAsync copies all eight before saving the
                // product.
                _sell8Kasr = value;
                if (PropertyChanged != null)
                    if (UiInvokerHolder.Instance != null)
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Raised with this row as sender and Sell8Kasr as the name.
                                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Sell8Kasr)));
                            }
                            catch (Exception er)
                            {
                                Log.Error(er, "");
                            }

                        }, nameof(Sell8Kasr));
            }
        }

        /// <summary>
        /// از اینجا کلاس های تولک شده برای قیمت گذاری
        /// در خالت دسته ای شروع شده است
        /// </summary>
        /// <param name="items">آیتم های ورودی برای ذخیره در سامانه</param>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid
                                                                   , System.Collections.Generic.IEnumerable<ProductPriceReportBusiness> items
                                                                   , CancellationToken token = default
                                                                   , EnSystem system = EnSystem.SharedEntityCache /*برای رمز عبور این مورد در کد گیرنده درخواست مهم است*/)
        {
            // Single accumulator for the batch. Each product's save result, or a caught exception,
            // is added here, and it is returned on every path.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The try wraps the whole loop, so one exception ends processing of the remaining
            // rows. Rows already saved stay saved, and their results remain in res.
            try
            {
                // Null or empty input returns the fresh, empty result without logging, so an empty
                // batch produces no error entry.
                if (items == null || items.Any() == false)
                    return res;
                // Rows are handled one at a time, with each load and save awaited before the next
                // row. A batch of 100 rows makes 100 GetAsync calls and 100 SaveAsync calls in
                // order.
                foreach (var item in items)
                {
                    // Loads the current product by the row's Guid, so fields the row does not
                    // carry keep their loaded values. A null result would make the first
                    // assignment below throw, which the outer catch logs, and the batch stops
                    // there.
                    var savedItem = await ProductBusiness.GetAsync(contextGuid, item.Guid, token);
                    // The eight prices are copied without any check: 0 in the row becomes 0 on the
                    // product.
                    savedItem.Sell1 =        item.Sell1;
                    savedItem.Sell2 =        item.Sell2;
                    savedItem.Sell3 =        item.Sell3;
                    savedItem.Sell4 =        item.Sell4;
                    savedItem.Sell5 =        item.Sell5;
                    savedItem.Sell6 =        item.Sell6;
                    savedItem.Sell7 =        item.Sell7;
                    savedItem.Sell8 =        item.Sell8;
                    // The Qt prices are taken as they are; nothing here derives them from Sell1 to
                    // Sell8.
                    savedItem.Sell1Qt =      item.Sell1Qt;
                    savedItem.Sell2Qt =      item.Sell2Qt;
                    savedItem.Sell3Qt =      item.Sell3Qt;
                    savedItem.Sell4Qt =      item.Sell4Qt;
                    savedItem.Sell5Qt =      item.Sell5Qt;
                    savedItem.Sell6Qt =      item.Sell6Qt;
                    savedItem.Sell7Qt =      item.Sell7Qt;
                    savedItem.Sell8Qt =      item.Sell8Qt;
                    // Percent has priority. For example, Sell1Percent 12 with Sell1Sood 30000
                    // writes 12, and Sell1Percent 0 with Sell1Sood 30000 writes 30000. If both are
                    // zero or negative, SellSood1 stays as loaded.
                    if (item.Sell1Percent > 0)
                        savedItem.SellSood1 = item.Sell1Percent;
                    else if (item.Sell1Sood > 0)
                        savedItem.SellSood1 =    item.Sell1Sood;
                    // Example: Sell2Percent -5 with Sell2Sood 0 fails both tests, so the product
                    // keeps its existing SellSood2.
                    if (item.Sell2Percent > 0)
                        savedItem.SellSood2 = item.Sell2Percent;
                    else if (item.Sell2Sood > 0)
                        savedItem.SellSood2 =    item.Sell2Sood;
                    // Example: Sell3Percent 0.5 is above zero and is written to SellSood3, even if
                    // Sell3Sood holds a large amount.
                    if (item.Sell3Percent > 0)
                        savedItem.SellSood3 = item.Sell3Percent;
                    else if (item.Sell3Sood > 0)
                        savedItem.SellSood3 =    item.Sell3Sood;
                    // Example: Sell4Percent 0 with Sell4Sood 1 writes 1 into SellSood4, because
                    // any Sood above zero qualifies once the percent does not.
                    if (item.Sell4Percent > 0)
                        savedItem.SellSood4 = item.Sell4Percent;
                    else if (item.Sell4Sood > 0)
                        savedItem.SellSood4 =    item.Sell4Sood;
                    // Only values strictly above zero count; exactly zero in both fields leaves
                    // SellSood5 unchanged.
                    if (item.Sell5Percent > 0)
                        savedItem.SellSood5 = item.Sell5Percent;
                    else if (item.Sell5Sood > 0)
                        savedItem.SellSood5 =    item.Sell5Sood;
                    // Either branch writes the same product slot, SellSood6, so which field filled
                    // it is not recorded here.
                    if (item.Sell6Percent > 0)
                        savedItem.SellSood6 = item.Sell6Percent;
                    else if (item.Sell6Sood > 0)
                        savedItem.SellSood6 =    item.Sell6Sood;
                    // The priority is checked per tier, so one row can save a percent for tier 7
                    // and a Sood amount for another tier.
                    if (item.Sell7Percent > 0)
                        savedItem.SellSood7 = item.Sell7Percent;
                    else if (item.Sell7Sood > 0)
                        savedItem.SellSood7 =    item.Sell7Sood;
                    // Last tier of the same rule; after this the Kasr amounts are copied.
                    if (item.Sell8Percent > 0)
                        savedItem.SellSood8 = item.Sell8Percent;
                    else if (item.Sell8Sood > 0)
                        savedItem.SellSood8 =    item.Sell8Sood;
                    // The Kasr amounts are copied for all eight tiers with no positivity test, so
                    // zeros in the row set the product's stored amounts to zero.
                    savedItem.SellKasr1 =    item.Sell1Kasr;
                    savedItem.SellKasr2 =    item.Sell2Kasr;
                    savedItem.SellKasr3 =    item.Sell3Kasr;
                    savedItem.SellKasr4 =    item.Sell4Kasr;
                    savedItem.SellKasr5 =    item.Sell5Kasr;
                    savedItem.SellKasr6 =    item.Sell6Kasr;
                    savedItem.SellKasr7 =    item.Sell7Kasr;
                    savedItem.SellKasr8 =    item.Sell8Kasr;
                    // The save result is added with ReturnedState.Send. The literal arguments are
                    // the same for every row, and token and system are forwarded from the caller.
                    res.AddReturnedValue(
                             await savedItem.SaveAsync(true, "", "", 60000, token, system, true),
                             ReturnedState.Send);
                }
            }
            catch (Exception e)
            {
                // Logged with an empty message template, then the exception itself is added to
                // res, so the caller finds it in the returned info rather than as a thrown
                // exception. A cancellation raised through token takes this path too.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            // Reached after the loop finishes or after the catch; callers inspect res for the
            // per-row results and any exception.
            return res;
        }
    }
}
