using AccountingDal.Access.Interfaces;
using FormCustom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using PacketParser;
using PacketParser.Entities;

using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Moghayerat.Manager
{
    /// <summary>
    /// Plays two roles. An instance built with the public constructor carries the context, access
    /// and owner form, and produces the list. Each listed entry carries only a title and an action,
    /// and that action's delegate is bound to the instance that produced the list.
    /// </summary>
    public partial class ConflictHolder
    {
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        /// <summary>
        /// Assigned a fresh value for every entry on every GetAll call, so two calls never yield
        /// the same Guid for the same check. It stays Guid.Empty on an instance made by the public
        /// constructor.
        /// </summary>
        public Guid Guid { get; private set; }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        public string Name { get; private set; }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        /// <summary>
        /// Each run awaits the check and then opens the results window. A failure inside the check
        /// itself faults the returned task; it is not logged by this class.
        /// </summary>
        public Func<Task> Action { get; private set; }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        public string ContextGuid { get; private set; }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        public AccountingBaseForm Owner { get; private set; }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        public IMenuAccess Access { get; private set; }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        /// <summary>
        /// Entries built here leave ContextGuid, Owner and Access null. Their Action reads those
        /// values from the instance that called GetAll, not from the entry.
        /// </summary>
        private ConflictHolder(string name, Func<Task> action)
        {
            Name = name;
            Action = action;
            Guid = Guid.NewGuid();
        }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        /// <summary>
        /// Name and Action stay null on an instance built here, so invoking its Action throws
        /// NullReferenceException. Use it to call GetAll.
        /// </summary>
        public ConflictHolder(string contextGuid, IMenuAccess access, AccountingBaseForm owner)
        {
            ContextGuid = contextGuid;
            Owner = owner;
            Access = access;
        }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        /// <summary>
        /// Returns a new list, with new entries, on every call. The seven unnumbered checks come
        /// first, followed by the coded checks in ascending code order from 17 to 50.
        /// </summary>
        public List<ConflictHolder> GetAll()
        {
            try
            {
                // The method groups passed here capture this instance. That is why the entries
                // need no context, access or owner of their own.
                return new List<ConflictHolder>
                {
                    new ConflictHolder(Utilities.GetTranslate("بازنگری حساب های کل"),btnKol_OnClick), new ConflictHolder(Utilities.GetTranslate("بازنگری حساب های معین"),btnMoein_OnClick), new ConflictHolder(Utilities.GetTranslate("بازنگری گروه های تفصیلی"),btnTafsilGroup_OnClick), new ConflictHolder(Utilities.GetTranslate("بازنگری تنوع های کالا"),btnProductAttribute_OnClick), new ConflictHolder(Utilities.GetTranslate("بازنگری وضعیت اسناد"),btnSanadStatusReport_OnClick), new ConflictHolder(Utilities.GetTranslate("بازنگری کالاها"),btnProduct_OnClick), new ConflictHolder(Utilities.GetTranslate("بازنگری حساب های تفصیلی"),btnTafsil_OnClick), new ConflictHolder(Utilities.GetTranslate("اسناد صادر شده فاقد برگه"),btnSanadError_OnClick), new ConflictHolder(Utilities.GetTranslate("برگه های صادر شده فاقد سند"),btnDocumentError_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 17 (سند هزینه با معین های سود و زیانی)"),btn17_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 18 (مغایرت بین نقش اشخاص و سطوح قیمت انتخاب شده)"),btn18_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 19 (مغایرت بین اشخاص و حساب های تفصیلی)"),btn19_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 20 (مغایرت بین اقلام مرجوعی و اقلام فروش پیوست شده)"),btn20_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 21 (مغایرت بین اسناد صادر شده و برگه های موجود)"),btn21_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 22 (لیست اسنادی که سمت بدهکار و بستانکار همخوانی ندارند)"),btn22_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 23 (لیست اسناد با شماره سند صفر)"),btn23_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 24 (لیست برگه های انبارگردانی بدون فی واحد)"),btn24_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 25 (لیست چک هایی که شماره سند آنها با عملیات همخوانی ندارد)"),btn25_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 26 (عدم تطابق بین اقلام سند حسابداری و اسناد)"),btn26_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 27 (اسناد دریافتنی که قبل از سررسید چک وصول شده اند)"),btn27_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 28 (عدم تطابق وضعیت پایان سطر کاردکس چک با وضعیت شروع سطر بعد)"),btn28_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 29 (عدم تطابق اسناد ابتدای دوره با دفتر چک)"),btn29_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 30 (اسناد با تاریخ خارج از تاریخ دوره مالی)"),btn30_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 31 (فاکتورهایی که طرف حساب بدهکار با طرف حساب بستانکار یکسان است)"),btn31_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 32 (اسنادی که در گردش لحاظ نشده)"),btn32_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 33 (وجود بیش از یک انبارگردانی افتتاحیه یا اختتامیه)"),btn33_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 34 (عدم تطابق حساب های معین و تفصیلی در کاردکس چک)"),btn34_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 35 (وجود سند متصل به برگه حذف شده)"),btn35_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 36 (وجود فاکتور یا اسناد انبار بی تاثیر در سند یا کاردکس)"),btn36_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 37 (عدم تطابق بین طرف حساب فاکتور و طرف حساب برگه پیوست شده)"),btn37_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 38 (مغایرت بین جمع برگه با جمع اسناد پیوست شده)"),btn38_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 39 (مغایرت بین کاردکس سریال کالا و فاکتورهای موجود)"),btn39_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 40 (وجود پیوستی که برگه اصلی از سیستم حذف شده)"),btn40_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 41 (مغایرت بین تعداد اقلام فاکتور شده با تعداد سریال ثبت شده)"),btn41_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 42 (مغایرت بین سند خرج چک و کاردکس چک)"),btn42_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 43 (مغایرت بین تنوع ها و ویژگی های کالا)"),btn43_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 44 (اسناد پرداختنی غیر موجود بدون عملیات)"),btn44_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 45 (مغایرت تعداد ویژگی تنوع کالا با کالای مرجع)"),btn45_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 46 (اقساط دریافتنی و پرداختنی با مبالغ نامعتبر)"),btn46_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 47 (مغایرت بین بهای تمام شده کاردکس با سطر قبل)"),btn47_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 48 (مغایرت بین شماره برگه و رنج شماره های وضعیت)"),btn48_OnClick), new ConflictHolder(Utilities.GetTranslate("کد 49 (مغایرت بین سند خرج چک و کاردکس چک)"),btn49_OnClick),new ConflictHolder(Utilities.GetTranslate("کد 50 (صدور فاکتور با معین حساب های انتظامی)"),btn50_OnClick)
                };
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Rethrown with a bare throw, so the original stack trace survives the logging.
                throw;
            }
        }
#endif
#if OTHER_VERSION // another version of ConflictHolder.ListAndReviews.cs's member (kept there: its list runs to check 58)
        /// <summary>
        /// Pairs the check's own result with a success page and shows both in one aggregator
        /// window. Failures here are logged and not rethrown, so a window that fails to open never
        /// faults the Action task.
        /// </summary>
        private void ShowErrorForm(Tuple<Form, short, ReturnedState> value)
        {
            try
            {
                // The check's result comes first and the success page second. The success page is
                // registered under the FrmErrorSucess code with ReturnedState.String.
                List<Tuple<Form, short, ReturnedState>> details =
                    new List<Tuple<Form, short, ReturnedState>>() { { value }, {
                            new Tuple<Form, short, ReturnedState>(new AccountingUi.Hesab.ErrorForms.FrmSucess(ContextGuid),
                            ((short)Enums.ErrorForms.FrmErrorSucess), ReturnedState.String) } };
                var frmError = new AccountingUi.Hesab.ErrorForms.frmParentAggregator(ContextGuid, details);
                // Show, not ShowDialog, so the window is non-modal and the caller does not wait
                // for it to close. It is owned by Owner, so it stays above the calling form and is
                // minimized and closed along with it.
                frmError.Show(Owner);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks47To50AndReviews.cs
        /// <summary>
        /// Every handler below follows the same pattern. It awaits the check's Get with this
        /// instance's context, access and owner, then hands the resulting tuple to ShowErrorForm.
        /// When the action starts on the UI thread, the await resumes there through the Windows
        /// Forms synchronization context, so the result forms are created on that thread.
        /// </summary>
        async Task btnKol_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.KolHesabErrorForm.Get(ContextGuid, Access, Owner));
        }
#endif
        async Task btnMoein_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.MoeinHesabErrorForm.Get(ContextGuid, Access, Owner));
        }
        async Task btnTafsil_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.TafsilHesabErrorForm.Get(ContextGuid, Access, Owner));
        }
        async Task btnTafsilGroup_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.TafsilGroupErrorForm.Get(ContextGuid, Access, Owner));
        }
        async Task btnProduct_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.KalaErrorForm.Get(ContextGuid, Access, Owner));
        }
        async Task btnSanadError_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.SanadErrorForm.Get(ContextGuid, Access, Owner));
        }
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks47To50AndReviews.cs
        async Task btnDocumentError_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.SanadByDocumentErrorForm.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks17To23.cs
        async Task btn21_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code21.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks17To23.cs
        async Task btn22_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code22.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks23To28.cs
        async Task btn23_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code23.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks23To28.cs
        async Task btn24_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code24.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks23To28.cs
        async Task btn25_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code25.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks23To28.cs
        async Task btn26_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code26.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks23To28.cs
        async Task btn27_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code27.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks23To28.cs
        async Task btn28_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code28.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn30_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code30.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn29_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code29.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn31_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code31.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn32_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code32.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn33_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code33.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn34_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code34.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks29To35.cs
        async Task btn35_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code35.Get(ContextGuid, Access, Owner));
        }
#endif
        async Task btn36_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code36.Get(ContextGuid, Access, Owner));
        }
        async Task btn37_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code37.Get(ContextGuid, Access, Owner));
        }
        async Task btn38_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code38.Get(ContextGuid, Access, Owner));
        }
        async Task btn39_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code39.Get(ContextGuid, Access, Owner));
        }
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn40_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code40.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn41_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code41.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn42_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code42.Get(ContextGuid, Access, Owner));
        }
#endif
        async Task btnProductAttribute_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.KalaDifferentAttribute.Get(ContextGuid, Access, Owner));
        }
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn43_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code43.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn44_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code44.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn45_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code45.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks40To46.cs
        async Task btn46_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code46.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks47To50AndReviews.cs
        async Task btn47_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code47.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks17To23.cs
        async Task btn17_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code17.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks17To23.cs
        async Task btn20_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code20.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks17To23.cs
        async Task btn19_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code19.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks17To23.cs
        async Task btn18_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code18.Get(ContextGuid, Access, Owner));
        }
#endif
        async Task btnSanadStatusReport_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.SanadStatusReportErrorForm.Get(ContextGuid, Access, Owner));
        }
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks47To50AndReviews.cs
        async Task btn48_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code48.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks47To50AndReviews.cs
        async Task btn49_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code49.Get(ContextGuid, Access, Owner));
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built loads its rows and opens its window in ConflictHolder.Checks47To50AndReviews.cs
        async Task btn50_OnClick()
        {
            ShowErrorForm(await AccountingUi.Hesab.ErrorForms.Code50.Get(ContextGuid, Access, Owner));
        }
#endif
    }
}
