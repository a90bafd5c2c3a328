using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.ErrorForms;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AccountingUi.Hesab.ErrorForms.FrmSucess;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        #region Properties
        public Guid Guid { get; private set; }
        public string Name { get; private set; }
        public Func<Task> Action { get; private set; }
        public string ContextGuid { get; private set; }
        public AccountingBaseForm Owner { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>Handed to the checks' loaders by ConflictHolderActions; no entry cancels it.</summary>
        public System.Threading.CancellationToken Token { get; private set; }
        /// <summary>Set by ConflictHolderActions when the check found nothing to review.</summary>
        public bool IsSuccess { get; set; }
        /// <summary>The group ConflictHolderGroup lists the entry under; no entry of this list names one.</summary>
        public string GroupName { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds a menu entry: only the name and the callback are set here, and each entry gets a
        /// fresh Guid so two entries with the same translated name can still be told apart.
        /// ContextGuid, Owner and Access stay null on entries made this way.
        /// </summary>
        private ConflictHolder(string name, Func<Task> action)
        {
            Name = name;
            Action = action;
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Builds the factory instance that GetAll runs on. The callbacks handed out by GetAll are
        /// bound to this instance, so they read this instance's ContextGuid, Owner and Access, not
        /// those of the entry they are stored in.
        /// </summary>
        public ConflictHolder(string contextGuid, IMenuAccess access, AccountingBaseForm owner)
        {
            ContextGuid = contextGuid;
            Owner = owner;
            Access = access;
        }
        #endregion

        #region ConflictHolder Methods
        /// <summary>
        /// Returns one entry per check, in the order the user sees them. The text passed to
        /// GetTranslate serves as the lookup key, so changing it changes which translation is
        /// shown. Each call builds new entries with new Guids, so Guid values do not stay the same
        /// from one call to the next.
        /// </summary>
        public List<ConflictHolder> GetAll()
        {
            try
            {
                // The numbered codes start at 17 and run without gaps to 58. The review and
                // document checks come first and are not numbered.
                List<ConflictHolder> holders = new List<ConflictHolder>
                { new ConflictHolder(Utilities.GetTranslate("بازنگری حساب های کل"), btnKol_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("بازنگری حساب های معین"), btnMoein_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("بازنگری گروه های تفصیلی"), btnTafsilGroup_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("بازنگری تنوع های کالا"), btnProductAttribute_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("بازنگری وضعیت اسناد"), btnSanadStatusReport_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("بازنگری کالاها"), btnProduct_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("بازنگری حساب های تفصیلی"), btnTafsil_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("اسناد صادر شده فاقد برگه"), btnSanadError_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("برگه های صادر شده فاقد سند"), btnDocumentError_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 17 (سند هزینه با معین های سود و زیانی)"), btn17_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 18 (مغایرت بین نقش اشخاص و سطوح قیمت انتخاب شده)"), btn18_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 19 (مغایرت بین اشخاص و حساب های تفصیلی)"), btn19_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 20 (مغایرت بین اقلام مرجوعی و اقلام فروش پیوست شده)"), btn20_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 21 (مغایرت بین اسناد صادر شده و برگه های موجود)"), btn21_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 22 (لیست اسنادی که سمت بدهکار و بستانکار همخوانی ندارند)"), btn22_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 23 (لیست اسناد با شماره سند صفر)"), btn23_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 24 (لیست برگه های انبارگردانی بدون فی واحد)"), btn24_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 25 (لیست چک هایی که شماره سند آنها با عملیات همخوانی ندارد)"), btn25_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 26 (عدم تطابق بین اقلام سند حسابداری و اسناد)"), btn26_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 27 (اسناد دریافتنی که قبل از سررسید چک وصول شده اند)"), btn27_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 28 (عدم تطابق وضعیت پایان سطر کاردکس چک با وضعیت شروع سطر بعد)"), btn28_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 29 (عدم تطابق اسناد ابتدای دوره با دفتر چک)"), btn29_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 30 (اسناد با تاریخ خارج از تاریخ دوره مالی)"), btn30_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 31 (فاکتورهایی که طرف حساب بدهکار با طرف حساب بستانکار یکسان است)"), btn31_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 32 (اسنادی که در گردش لحاظ نشده)"), btn32_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 33 (وجود بیش از یک انبارگردانی افتتاحیه یا اختتامیه)"), btn33_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 34 (عدم تطابق حساب های معین و تفصیلی در کاردکس چک)"), btn34_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 35 (وجود سند متصل به برگه حذف شده)"), btn35_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 36 (وجود فاکتور یا اسناد انبار بی تاثیر در سند یا کاردکس)"), btn36_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 37 (عدم تطابق بین طرف حساب فاکتور و طرف حساب برگه پیوست شده)"), btn37_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 38 (مغایرت بین جمع برگه با جمع اسناد پیوست شده)"), btn38_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 39 (مغایرت بین کاردکس سریال کالا و فاکتورهای موجود)"), btn39_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 40 (وجود پیوستی که برگه اصلی از سیستم حذف شده)"), btn40_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 41 (مغایرت بین تعداد اقلام فاکتور شده با تعداد سریال ثبت شده)"), btn41_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 42 (مغایرت بین سند خرج چک و کاردکس چک)"), btn42_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 43 (مغایرت بین تنوع ها و ویژگی های کالا)"), btn43_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 44 (اسناد پرداختنی غیر موجود بدون عملیات)"), btn44_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 45 (مغایرت تعداد ویژگی تنوع کالا با کالای مرجع)"), btn45_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 46 (اقساط دریافتنی و پرداختنی با مبالغ نامعتبر)"), btn46_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 47 (مغایرت بین بهای تمام شده کاردکس با سطر قبل)"), btn47_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 48 (مغایرت بین شماره برگه و رنج شماره های وضعیت)"), btn48_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 49 (مغایرت بین سند خرج چک و کاردکس چک)"), btn49_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 50 (صدور فاکتور با معین حساب های انتظامی)"), btn50_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 51 (مغایرت بین دفتر کالا و کاردکس)"), btn51_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 52 (مغایرت ترتیب توالی بارکدهای کالا)"), btn52_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 53 (مغایرت رند کردن اسناد)"), btn53_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 54 (ویزیتورها)"), btn54_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 55 (مغایرت کالا/خدمات با جنس گروه)"), btn55_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 56 (مغایرت تفصیلی چندسطحی)"), btn56_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 57 (مغایرت بین اسناد حسابداری و گردش اشخاص)"), btn57_OnClick),
                    new ConflictHolder(Utilities.GetTranslate("کد 58 (مغایرت بین تاریخ تخفیف کالا و تاریخ دوره مالی)"), btn58_OnClick)
                };

                return holders;
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so the caller still sees the exception
                // and gets no partial list.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Shows the check's own report next to a success notice in one aggregator window. The
        /// report is always placed first and the notice second.
        /// </summary>
        private void ShowErrorForm(Tuple<Form, short, ReturnedState> value)
        {
            try
            {
                // Item2 is the count shown for the entry. The success notice always carries a
                // fixed 2 with Success, whatever the check found.
                List<Tuple<Form, short, ReturnedState>> values = new List<Tuple<Form, short, ReturnedState>>()
                {
                    value,
                    new Tuple<Form, short, ReturnedState>(new FrmSucess(ContextGuid),
                    2, ReturnedState.Success)
                };

                // Shown modeless with Owner as its parent. Owner comes from the constructor and is
                // never set on entries built by GetAll.
                new frmParentAggregator(ContextGuid, values).Show(Owner);
            }
            catch (Exception ex)
            {
                // Errors are logged but not rethrown, so a failure here only shows up in the log
                // and the caller keeps running.
                WebErrorLog.Instance.StartLog(ex);
            }
        }          

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks47To50AndReviews.cs
        /// <summary>
        /// The review checks below open a modal dialog that runs its own comparison. Their Tasks
        /// contain no await, so each one finishes only after the dialog is closed.
        /// </summary>
        private async Task btnKol_OnClick()
        {
            // The dialog needs ContextGuid to reach the same data context as the other checks.
            frmGhesmatErrorComparison frm = new()
            {
                ContextGuid = ContextGuid
            };
            frm.ShowDialog();
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btnMoein_OnClick()
        {
            frmMoeinErrorComparison frm = new()
            {
                ContextGuid = ContextGuid
            };
            frm.ShowDialog();
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btnTafsil_OnClick()
        {
            frmTafsilErrorComparison frm = new()
            {
                ContextGuid = ContextGuid
            };
            frm.ShowDialog();
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btnTafsilGroup_OnClick()
        {
            frmTafsilGroupErrorComparison frm = new()
            {
                ContextGuid = ContextGuid
            };
            frm.ShowDialog();
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btnProduct_OnClick()
        {
            frmProductErrorComparison frm = new()
            {
                ContextGuid = ContextGuid
            };
            frm.ShowDialog();
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        /// <summary>
        /// The document-list checks fetch their results first, then pass the number of rows to
        /// ShowErrorForm along with a new report form.
        /// </summary>
        private async Task btnSanadError_OnClick()
        {
            // ToList runs the query once. The same list is then handed to the form and used for
            // the count, so the two always match.
            var resultSanad = new ManagerDAL(ContextGuid).GetSanadHasNot_Document().ToList();
            // The cast assumes Access.Menu is a PacketParser Menu at runtime. If it is another
            // type, an InvalidCastException is thrown before any window opens.
            PacketParser.Entities.Access.Menu menu = (PacketParser.Entities.Access.Menu)Access.Menu;

            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
            new frmSanadHasNot_Document(resultSanad, menu),
            (short)resultSanad.Count, ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks47To50AndReviews.cs
        private async Task btnDocumentError_OnClick()
        {
            // Unlike btnSanadError, the form gets no rows here. The data is queried only to get
            // the count, and the form is left to load its own data.
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new frmDocumentNot_Sanad(), (short)new ManagerDAL(ContextGuid).GetDocumentHasNot_Sanad().Count, ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks17To23.cs
        private async Task btn21_OnClick()
        {
            // The same pattern is used from here on: a new ManagerDAL for the current ContextGuid,
            // one query, and its Count. Each click runs a fresh query, so the counts always
            // reflect the current data.
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmTafsil_HasSanad_OverDocument(), (short)new ManagerDAL(ContextGuid).Get_HasSanad_OverDocument().Count, ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks17To23.cs
        private async Task btn22_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_SanadDifferentValue(), (short)new ManagerDAL(ContextGuid).Get_SanadDifferentValue().Count, ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks23To28.cs
        private async Task btn23_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_Sanad_NumberZero(), (short)new ManagerDAL(ContextGuid).Get_Sanad_NumberZero().Count, ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks23To28.cs
        private async Task btn24_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmAnbargardani_CostProduct_Zero(), (short)new ManagerDAL(ContextGuid).Get_AnbarGardani_CostProductZero().Count, ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks23To28.cs
        private async Task btn25_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_GetChekHasNot_MarhaleAmaliat(), (short)new ManagerDAL(ContextGuid).GetChekHasNot_MarhaleAmaliat().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks23To28.cs
        private async Task btn26_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGetSanadVaSanadDaryaftPardakhtMaghayerat(), (short)new ManagerDAL(ContextGuid).GetSanadVaSanadDaryaftPardakhtMaghayerat().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks23To28.cs
        private async Task btn27_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_SanadDaryaftShodeGhabazErTarikhSarresidCheck(), (short)new ManagerDAL(ContextGuid).SanadDaryaftShodeGhabazErTarikhSarresidCheck().Count,
                 ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks23To28.cs
        private async Task btn28_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGET_CHECK_KARDEX_END_ROW_CHECK_STATUSNOTIN_NEXT_ROW(), (short)new ManagerDAL(ContextGuid).GET_CHECK_KARDEX_END_ROW_CHECK_STATUSNOTIN_NEXT_ROW().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn29_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_GetSanadIftetahiHasNotChek(), (short)new ManagerDAL(ContextGuid).Get_SanadIftetahiHasNotChek().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn30_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGET_SANAD_OUT_OF_DOCUMENT_DATE(), (short)new ManagerDAL(ContextGuid).GetSanadOutOf_Document_Date().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn31_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGet_FactorVbargeVabasteSherkateTarafheSabtDarGhesmateTafsilYekanis(), (short)new ManagerDAL(ContextGuid).GetFactorVbargeVabasteSherkateTarafheSabtDarGhesmateTafsilYekanis().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn32_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_GetSanadDaryaftPardakhtHasNoteFMovjoodLahazNashodeBaAmaliat(), (short)new ManagerDAL(ContextGuid).Get_SanadDaryaftPardakhtHasNoteFMovjoodLahazNashodeBaAmaliat().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn33_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGET_INTIHAYI_ENTEGHALI_MORE_THAN_ONE(), (short)new ManagerDAL(ContextGuid).GetIntihayiEntegHali_More_Than_One().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn34_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGET_CHEK_KARDEX_HESAB_MOIN_TAFSILIE(), (short)new ManagerDAL(ContextGuid).Get_CHEK_KARDEX_HASABI_MOIN_TAFSILI().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks29To35.cs
        private async Task btn35_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmSanadVbargeHasNot_Document(), (short)new ManagerDAL(ContextGuid).GetSanadVbargeHasNot_Document().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btn36_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmFactorAsnadAnbarBiTasirDarSanadYakardex(), (short)new ManagerDAL(ContextGuid).GetFactorAsnadAnbarBiTasirDarSanadYakardex().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btn37_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGet_FactorVbargeVabasteSherkateTarafheSabtDarGhesmateTafsil(), (short)new ManagerDAL(ContextGuid).GetFactorVbargeVabasteSherkateTarafheSabtDarGhesmateTafsil().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btn38_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_Documents_HasDifferentValue(), (short)new ManagerDAL(ContextGuid).Documents_HasDifferentValue().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.cs
        private async Task btn39_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmSerialKardex_Vbargeh(), (short)new ManagerDAL(ContextGuid).SerialKardex_Vbargeh().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn40_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmVbargeVabasteBeToteMandeh(), (short)new ManagerDAL(ContextGuid).GetVbargeVabasteBeToteMandeh().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn41_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frm_GetFactor_Tedadaghlaam_VbargehSeryan(), (short)new ManagerDAL(ContextGuid).Get_Factor_Tedadaghlaam_VbargehSeryan().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn42_OnClick()
        {
            // This check counts rows from GetSanadVbargeChekNo_KardexChekGharinegi but opens the
            // same form type as btn41.
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGet_Factor_Tedadaghlaam_VbargehSeryan(), (short)new ManagerDAL(ContextGuid).GetSanadVbargeChekNo_KardexChekGharinegi().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn43_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGetBanchmarkAndProduct_TanavvoKalaVizhegiKala(), (short)new ManagerDAL(ContextGuid).GetBanchmarkAndProductTanavvoKalaVaVizhegiKala().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn44_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGetVbargeh_PardakhtShakhesNotFound(), (short)new ManagerDAL(ContextGuid).CheckError_GetVbargeh_PardakhtShakhesNotFound().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn45_OnClick()
        {
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmKalaProductBahakeshNot_Count(), (short)new ManagerDAL(ContextGuid).KalaProductBahakeshNot_Count().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif

#if OTHER_VERSION // another version of this check's handler (a comparison dialog, or a ManagerDAL query that no part holds); the one built is in ConflictHolder.Checks40To46.cs
        private async Task btn46_OnClick()
        {
            // With no results, the report still opens with a count of 0 next to the success
            // notice. No check in this file skips the window when the count is zero.
            Tuple<Form, short, ReturnedState> value = new Tuple<Form, short, ReturnedState>(
                new Hesab.ErrorForms.frmGet_DaryafatPardakhtat_HasZero(), (short)new ManagerDAL(ContextGuid).GetDaryafatPardakhtatHasZero().Count,
                ReturnedState.Success);
            ShowErrorForm(value);
        }
#endif
        #endregion
    }
}
