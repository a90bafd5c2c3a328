/*
 * Defines which kinds of data are selected for transfer into a new fiscal year, as boolean flags
 * on one shared instance. CheckValidation checks those flags against dependency rules. Each rule
 * says that a selected item needs another item that it refers to, for example cheques needing
 * detail accounts and users. Every rule that fails adds its own error instead of stopping at the
 * first, so the result lists all missing prerequisites at once. Only direct pairs are tested, but
 * because each selected prerequisite is checked by its own rules, selecting an item effectively
 * demands the whole chain beneath it.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;

namespace AccountingUi.TransferMali
{
    public class TransferMaliYearConfig
    {
        /// <summary>
        /// The single shared configuration read by CheckValidation. Its setter is private, so the
        /// flags persist on this object between calls.
        /// </summary>
        public static TransferMaliYearConfig Instance { get; private set; } = new TransferMaliYearConfig();
        public bool ChequeSh { get; set; }
        public bool ChequeM { get; set; }
        /// <summary>
        /// Decimal, ShortCut, Desc, Setting, ChequeKharjShode, Wage, FileInfo, CustomerRole and
        /// Reports appear in no rule below, so selecting or clearing them never produces a
        /// validation error.
        /// </summary>
        public bool Decimal { get; set; }
        public bool ShortCut { get; set; }
        public bool TolidFormula { get; set; }
        public bool Desc { get; set; }
        public bool ProductSelected { get; set; }
        public bool TafsilSelected { get; set; }
        public bool ChequeBook { get; set; }
        public bool AghsatSh { get; set; }
        public bool AghsatM { get; set; }
        public bool Setting { get; set; }
        public bool User { get; set; }
        public bool Cashier { get; set; }
        public bool ProductGroup { get; set; }
        public bool ProductVahed { get; set; }
        public bool Product { get; set; }
        public bool Depot { get; set; }
        public bool CustomerGroup { get; set; }
        public bool CustomerTitle { get; set; }
        public bool Customer { get; set; }
        public bool HesabType { get; set; }
        public bool HesabGroup { get; set; }
        public bool Kol { get; set; }
        public bool Moein { get; set; }
        public bool Tafsil { get; set; }
        public bool TafsilGroup { get; set; }
        public bool VisitorArea { get; set; }
        public bool CustomerCard { get; set; }
        public bool MoeinTafsilRelation { get; set; }
        public bool ChequeKharjShode { get; set; }
        public bool Wage { get; set; }
        public bool FileInfo { get; set; }
        public bool CustomerRole { get; set; }
        public bool Reports { get; set; }
        /// <summary>
        /// Returns errors only. With no flags set, or with every selected flag's prerequisites also
        /// selected, the result holds no errors. Example: selecting only Customer gives four
        /// errors, for Tafsil, CustomerGroup, CustomerTitle and VisitorArea. Deeper requirements
        /// such as TafsilGroup appear only once Tafsil itself is selected.
        /// </summary>
        public static ReturnedSaveFuncInfo CheckValidation()
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                #region حسابداری
                // ChequeSh and ChequeM both need Tafsil and Cashier. Cashier in turn needs User,
                // and User needs Tafsil and CustomerGroup.
                if (Instance.ChequeSh && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال چک شخصی، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.ChequeSh && !Instance.Cashier)
                {
                    res.AddError("برای انتقال چک شخصی، باید کاربران نیز منتقل شوند");
                }
                if (Instance.ChequeM && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال چک اشخاص، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.ChequeM && !Instance.Cashier)
                {
                    res.AddError("برای انتقال چک اشخاص، باید کاربران نیز منتقل شوند");
                }
                // The production formula refers to both detail accounts and products, so both must
                // move with it.
                if (Instance.TolidFormula && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال فرمول تولید، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.TolidFormula && !Instance.Product)
                {
                    res.AddError(@"برای انتقال فرمول تولید، باید کالاها نیز منتقل شوند");
                }
                // ProductSelected and TafsilSelected each need their base entity (Product or
                // Customer plus Tafsil) and also User and Cashier.
                if (Instance.ProductSelected && !Instance.Product)
                {
                    res.AddError(@"برای انتقال کالاهای انتخابی، باید کالاها نیز منتقل شوند");
                }
                if (Instance.ProductSelected && !Instance.User)
                {
                    res.AddError(@"برای انتقال کالاهای انتخابی، باید گروه های کاربری نیز منتقل شوند");
                }
                if (Instance.ProductSelected && !Instance.Cashier)
                {
                    res.AddError(@"برای انتقال کالاهای انتخابی، باید کاربران نیز منتقل شوند");
                }
                if (Instance.TafsilSelected && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال اشخاص انتخابی، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.TafsilSelected && !Instance.Customer)
                {
                    res.AddError(@"برای انتقال اشخاص انتخابی، باید اشخاص نیز منتقل شوند");
                }
                if (Instance.TafsilSelected && !Instance.User)
                {
                    res.AddError(@"برای انتقال اشخاص انتخابی، باید گروه های کاربری نیز منتقل شوند");
                }
                if (Instance.TafsilSelected && !Instance.Cashier)
                {
                    res.AddError(@"برای انتقال اشخاص انتخابی، باید کاربران نیز منتقل شوند");
                }
                // ChequeBook needs only Tafsil among the checked rules.
                if (Instance.ChequeBook && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال دسته چک، باید حساب های تفصیلی نیز منتقل شوند");
                }
                // AghsatSh and AghsatM share the same four prerequisites: Tafsil, Moein, User and
                // Cashier.
                if (Instance.AghsatSh && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال اقساط شخصی، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.AghsatSh && !Instance.Moein)
                {
                    res.AddError("برای انتقال اقساط شخصی، باید حساب های معین نیز منتقل شوند");
                }
                if (Instance.AghsatSh && !Instance.User)
                {
                    res.AddError("برای انتقال اقساط شخصی، باید گروه های کاربری نیز منتقل شوند");
                }
                if (Instance.AghsatSh && !Instance.Cashier)
                {
                    res.AddError("برای انتقال کالاهای اقساط شخصی، باید کاربران نیز منتقل شوند");
                }
                if (Instance.AghsatM && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال اقساط دریافتنی، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.AghsatM && !Instance.Moein)
                {
                    res.AddError("برای انتقال اقساط دریافتنی، باید حساب های معین نیز منتقل شوند");
                }
                if (Instance.AghsatM && !Instance.User)
                {
                    res.AddError("برای انتقال اقساط دریافتنی، باید گروه های کاربری نیز منتقل شوند");
                }
                if (Instance.AghsatM && !Instance.Cashier)
                {
                    res.AddError("برای انتقال اقساط دریافتنی، باید کاربران نیز منتقل شوند");
                }
                // User needs Tafsil and CustomerGroup, and Cashier needs User. Selecting Cashier
                // alone therefore reports only User, and the User rules fire once User is
                // selected.
                if (Instance.User && !Instance.Tafsil)
                {
                    res.AddError(@"برای انتقال گروه های کاربری باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.User && !Instance.CustomerGroup)
                {
                    res.AddError(@"برای انتقال گروه های کاربری، باید گروه اشخاص نیز منتقل شوند");
                }
                if (Instance.Cashier && !Instance.User)
                {
                    res.AddError(@"برای انتقال کاربران، باید گروه های کاربری نیز منتقل شوند");
                }
                // A product needs its depot, group and unit tables.
                if (Instance.Product && !Instance.Depot)
                {
                    res.AddError("برای انتقال کالاها، باید انبارها نیز منتقل شوند");
                }
                if (Instance.Product && !Instance.ProductGroup)
                {
                    res.AddError("برای انتقال کالاها، باید گروه کالا نیز منتقل شوند");
                }
                if (Instance.Product && !Instance.ProductVahed)
                {
                    res.AddError("برای انتقال کالاها، باید واحدکالا نیز منتقل شوند");
                }
                // A customer needs Tafsil, CustomerGroup, CustomerTitle and VisitorArea.
                // CustomerGroup then needs TafsilGroup on its own.
                if (Instance.Customer && !Instance.Tafsil)
                {
                    res.AddError("برای انتقال اشخاص، باید حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.Customer && !Instance.CustomerGroup)
                {
                    res.AddError("برای انتقال اشخاص، باید گروه اشخاص نیز منتقل شوند");
                }
                if (Instance.Customer && !Instance.CustomerTitle)
                {
                    res.AddError("برای انتقال اشخاص، باید عناوین اشخاص نیز منتقل شوند");
                }
                if (Instance.Customer && !Instance.VisitorArea)
                {
                    res.AddError("برای انتقال اشخاص، باید مسیر اشخاص نیز منتقل شوند");
                }
                if (Instance.CustomerGroup && !Instance.TafsilGroup)
                {
                    res.AddError(@"برای انتقال گروه اشخاص، باید گروه حاسب های تفصیلی نیز منتقل شوند");
                }
                // Account chart chain: HesabGroup needs HesabType, Kol needs HesabGroup, Moein
                // needs Kol, TafsilGroup needs Moein, and Tafsil needs TafsilGroup. Selecting
                // Tafsil therefore requires the whole chain down to HesabType, and each missing
                // link is reported by the rule of the flag just above it.
                if (Instance.HesabGroup && !Instance.HesabType)
                {
                    res.AddError("برای انتقال گروه حساب ها، باید نوع حساب ها نیز منتقل شوند");
                }
                if (Instance.Kol && !Instance.HesabGroup)
                {
                    res.AddError("برای انتقال حساب کل، باید گروه حساب ها نیز منتقل شوند");
                }
                if (Instance.Moein && !Instance.Kol)
                {
                    res.AddError("برای انتقال حساب معین، باید حساب کل نیز منتقل شوند");
                }
                if (Instance.Tafsil && !Instance.TafsilGroup)
                {
                    res.AddError("برای انتقال حساب تفصیلی، باید گروه حساب تفصیلی نیز منتقل شوند");
                }
                if (Instance.TafsilGroup && !Instance.Moein)
                {
                    res.AddError(@"برای انتقال گروه حساب تفصیلی، باید حساب معین نیز منتقل شوند");
                }
                // CustomerCard needs Customer, which brings in the customer rules above.
                if (Instance.CustomerCard && !Instance.Customer)
                {
                    res.AddError("برای انتقال کارت اشخاص، باید اشخاص نیز منتقل شوند");
                }
                // MoeinTafsilRelation needs both sides of the relation, TafsilGroup and Moein.
                if (Instance.MoeinTafsilRelation && !Instance.TafsilGroup)
                {
                    res.AddError(@"برای انتقال رابطه معین و حساب تفصیلی، باید گروه حساب های تفصیلی نیز منتقل شوند");
                }
                if (Instance.MoeinTafsilRelation && !Instance.Moein)
                {
                    res.AddError("برای انتقال رابطه معین و حساب تفصیلی، باید حساب های معین نیز منتقل شوند");
                }
                #endregion حسابداری
            }
            catch (Exception ex)
            {
                // An exception is logged and attached to the result, so any errors collected
                // before it are returned along with it.
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
