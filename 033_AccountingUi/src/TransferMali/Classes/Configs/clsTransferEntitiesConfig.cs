/*
 * Holds the user's choice of which kinds of records to transfer and checks that the choices are
 * consistent. The root class groups boolean flags into seven sub-configs: products, cheques,
 * Aghsat, users, customers, Coding and other. CheckValidation applies a fixed list of "if A is
 * chosen then B must be too" rules across those groups. It collects every broken rule into one
 * ReturnedSaveFuncInfo rather than stopping at the first. The PersianName attributes on the group
 * properties are what clsTransferEntitiesGroupConfig.ListInfo reads by reflection to build its
 * display groups.
 */
using AccountingUi.TransferMali.Classes.Configs;
using PacketParser.BusinessLayer;
using static PacketParser.PersianNameAttribute;
using Serilog;
using System;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    /// <summary>
    /// Root of the transfer selection; each property is one group of flags, and only the dependency
    /// check lives here.
    /// </summary>
    public class clsTransferEntitiesConfig
    {
        /// <summary>
        /// Runs each rule once, in source order, and adds a Persian error message for each one that
        /// fails, so the caller can show all problems together and test HasError. Rules look only
        /// one step ahead and are not transitive. For example, with every Coding flag on except
        /// HesabType, only the HesabGroup rule fails: Kol needs HesabGroup, and HesabGroup is still
        /// on. Nothing is changed on the config; the method only reports.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation()
        {
            // Stays empty when every rule passes, so a result without errors means the selection
            // is consistent.
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            // A group property set to null makes the first rule that reads it throw; the catch
            // below then records the exception. Errors added before that point remain in the
            // result.
            try
            {
                // Both cheque kinds, ChequeSh and ChequeM, need Tafsil accounts and Cashier users.
                // If ChequeSh is on while Tafsil and Cashier are both off, two errors are added
                // here.
                if (Cheque.ChequeSh && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال چک شخصی، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 23);
                }
                if (Cheque.ChequeSh && !User.Cashier)
                {
                    result.AddError("برای انتقال چک شخصی، باید کاربران نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 24);
                }
                if (Cheque.ChequeM && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال چک اشخاص، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 26);
                }
                if (Cheque.ChequeM && !User.Cashier)
                {
                    result.AddError("برای انتقال چک اشخاص، باید کاربران نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 27);
                }
                // A production formula needs Tafsil accounts and the Product flag itself.
                if (Other.TolidFormula && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال فرمول تولید، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 29);
                }
                if (Other.TolidFormula && !Product.Product)
                {
                    result.AddError("برای انتقال فرمول تولید، باید کالاها نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 30);
                }
                // SelectedProduct depends on Product, User and Cashier, so choosing it pulls in
                // the product chain and both user flags.
                if (Product.SelectedProduct && !Product.Product)
                {
                    result.AddError("برای انتقال کالاهای انتخابی، باید کالاها نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 32);
                }
                if (Product.SelectedProduct && !User.User)
                {
                    result.AddError("برای انتقال کالاهای انتخابی، باید گروه های کاربری نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 33);
                }
                if (Product.SelectedProduct && !User.Cashier)
                {
                    result.AddError("برای انتقال کالاهای انتخابی، باید کاربران نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 34);
                }
                // SelectedCustomers needs Tafsil, Customer, User and Cashier. Turning on just
                // SelectedCustomers with those four off yields four separate errors from this
                // block.
                if (Customer.SelectedCustomers && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال اشخاص انتخابی، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 36);
                }
                if (Customer.SelectedCustomers && !Customer.Customer)
                {
                    result.AddError("برای انتقال اشخاص انتخابی، باید اشخاص نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 37);
                }
                if (Customer.SelectedCustomers && !User.User)
                {
                    result.AddError("برای انتقال اشخاص انتخابی، باید گروه های کاربری نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 38);
                }
                if (Customer.SelectedCustomers && !User.Cashier)
                {
                    result.AddError("برای انتقال اشخاص انتخابی، باید کاربران نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 39);
                }
                // ChequeBook only requires Tafsil, unlike the other cheque kinds, which also need
                // Cashier.
                if (Cheque.ChequeBook && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال دسته چک، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 41);
                }
                // AghsatSh and AghsatM share the same four prerequisites: Tafsil, Moein, User and
                // Cashier.
                if (Aghsat.AghsatSh && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال اقساط شخصی، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 43);
                }
                if (Aghsat.AghsatSh && !Coding.Moein)
                {
                    result.AddError("برای انتقال اقساط شخصی، باید حساب های معین نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 44);
                }
                if (Aghsat.AghsatSh && !User.User)
                {
                    result.AddError("برای انتقال اقساط شخصی، باید گروه های کاربری نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 45);
                }
                if (Aghsat.AghsatSh && !User.Cashier)
                {
                    result.AddError("برای انتقال کالاهای اقساط شخصی، باید کاربران نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 46);
                }
                if (Aghsat.AghsatM && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال اقساط دریافتنی، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 48);
                }
                if (Aghsat.AghsatM && !Coding.Moein)
                {
                    result.AddError("برای انتقال اقساط دریافتنی، باید حساب های معین نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 49);
                }
                if (Aghsat.AghsatM && !User.User)
                {
                    result.AddError("برای انتقال اقساط دریافتنی، باید گروه های کاربری نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 50);
                }
                if (Aghsat.AghsatM && !User.Cashier)
                {
                    result.AddError("برای انتقال اقساط دریافتنی، باید کاربران نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 51);
                }
                // User (shown in the messages as user groups) needs Tafsil and CustomerGroup.
                // Together with the Cashier rule below, this makes every rule that needs Cashier
                // indirectly need User as well.
                if (User.User && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال گروه های کاربری باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 53);
                }
                if (User.User && !Customer.CustomerGroup)
                {
                    result.AddError("برای انتقال گروه های کاربری، باید گروه اشخاص نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 54);
                }
                // Cashier (shown as users) cannot be chosen without User, so the cheque, Aghsat
                // and selected-item rules that demand Cashier also depend on this one passing.
                if (User.Cashier && !User.User)
                {
                    result.AddError("برای انتقال کاربران، باید گروه های کاربری نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 56);
                }
                // Product needs Depot, ProductGroup and ProductVahed, which is three separate
                // checks and possibly three errors.
                if (Product.Product && !Other.Depot)
                {
                    result.AddError("برای انتقال کالاها، باید انبارها نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 58);
                }
                if (Product.Product && !Product.ProductGroup)
                {
                    result.AddError("برای انتقال کالاها، باید گروه کالا نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 59);
                }
                if (Product.Product && !Product.ProductVahed)
                {
                    result.AddError("برای انتقال کالاها، باید واحدکالا نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 60);
                }
                // Customer needs Tafsil, CustomerGroup, CustomerTitle and CustomerArea.
                // CustomerGroup in turn needs TafsilGroup, via the next rule.
                if (Customer.Customer && !Coding.Tafsil)
                {
                    result.AddError("برای انتقال اشخاص، باید حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 62);
                }
                if (Customer.Customer && !Customer.CustomerGroup)
                {
                    result.AddError("برای انتقال اشخاص، باید گروه اشخاص نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 63);
                }
                if (Customer.Customer && !Customer.CustomerTitle)
                {
                    result.AddError("برای انتقال اشخاص، باید عناوین اشخاص نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 64);
                }
                if (Customer.Customer && !Customer.CustomerArea)
                {
                    result.AddError("برای انتقال اشخاص، باید مسیر اشخاص نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 65);
                }
                if (Customer.CustomerGroup && !Coding.TafsilGroup)
                {
                    result.AddError("برای انتقال گروه اشخاص، باید گروه حاسب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 67);
                }
                // These rules form the Coding chain Tafsil → TafsilGroup → Moein → Kol →
                // HesabGroup → HesabType. Each link is checked separately, so dropping one flag in
                // the middle reports only the rule directly above it.
                if (Coding.HesabGroup && !Coding.HesabType)
                {
                    result.AddError("برای انتقال گروه حساب ها، باید نوع حساب ها نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 68);
                }
                if (Coding.Kol && !Coding.HesabGroup)
                {
                    result.AddError("برای انتقال حساب کل، باید گروه حساب ها نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 69);
                }
                if (Coding.Moein && !Coding.Kol)
                {
                    result.AddError("برای انتقال حساب معین، باید حساب کل نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 70);
                }
                if (Coding.Tafsil && !Coding.TafsilGroup)
                {
                    result.AddError("برای انتقال حساب تفصیلی، باید گروه حساب تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 71);
                }
                if (Coding.TafsilGroup && !Coding.Moein)
                {
                    result.AddError("برای انتقال گروه حساب تفصیلی، باید حساب معین نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 72);
                }
                // CustomerCard only requires Customer. Customer's own prerequisites are checked by
                // the Customer rules above, not here.
                if (Customer.CustomerCard && !Customer.Customer)
                {
                    result.AddError("برای انتقال کارت اشخاص، باید اشخاص نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 73);
                }
                // MoeinTafsilGroupRelation needs both of the tables it links, TafsilGroup and
                // Moein.
                if (Coding.MoeinTafsilGroupRelation && !Coding.TafsilGroup)
                {
                    result.AddError("برای انتقال رابطه معین و حساب تفصیلی، باید گروه حساب های تفصیلی نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 74);
                }
                if (Coding.MoeinTafsilGroupRelation && !Coding.Moein)
                {
                    result.AddError("برای انتقال رابطه معین و حساب تفصیلی، باید حساب های معین نیز منتقل شوند", "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 75);
                }
            }
            catch (Exception ex)
            {
                // An unexpected exception is logged and stored in the same result, so the caller
                // sees it as an error next to any rule violations already found.
                Log.Error(ex, "");
                result.AddReturnedValue(ex, "", "CheckValidation", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferEntitiesConfig.cs", 80);
            }
            // Always returns a non-null result; the caller should check HasError rather than
            // expect an exception.
            return result;
        }

        /// <summary>
        /// Each group is created with a fresh instance by its initializer, so a new root starts
        /// with all seven groups non-null. The PersianName text is the label ListInfo reads for
        /// each group.
        /// </summary>
        [PersianName("کالاها")]
        public clsTransferProductConfig Product { get; set; } = new clsTransferProductConfig();
        [PersianName("چک ها")]
        public clsTransferChequeConfig Cheque { get; set; } = new clsTransferChequeConfig();
        [PersianName("اقساط")]
        public clsTransferAghsatConfig Aghsat { get; set; } = new clsTransferAghsatConfig();
        [PersianName("کاربران")]
        public clsTransferUserConfig User { get; set; } = new clsTransferUserConfig();
        [PersianName("اشخاص")]
        public clsTransferCustomerConfig Customer { get; set; } = new clsTransferCustomerConfig();
        [PersianName("حساب ها")]
        public clsTransferCodingConfig Coding { get; set; } = new clsTransferCodingConfig();
        [PersianName("سایر")]
        public clsTransferOtherConfig Other { get; set; } = new clsTransferOtherConfig();
    }
    /// <summary>
    /// The account-coding group; CheckValidation's chain rules run between these flags.
    /// </summary>
    public class clsTransferCodingConfig
    {
        /// <summary>
        /// Every flag starts true through its initializer. DefaultValue(true) is metadata only and
        /// does not set the value, so both must be changed together to keep them in agreement.
        /// </summary>
        [PersianName("نوع حساب ها")]
        [DefaultValue(true)]
        public bool HesabType { get; set; } = true;
        [PersianName("حساب های کل")]
        [DefaultValue(true)]
        public bool Kol { get; set; } = true;
        [PersianName("حساب های معین")]
        [DefaultValue(true)]
        public bool Moein { get; set; } = true;
        [PersianName("حساب های تفصیلی")]
        [DefaultValue(true)]
        public bool Tafsil { get; set; } = true;
        [PersianName("گروه حساب های تفصیلی")]
        [DefaultValue(true)]
        public bool TafsilGroup { get; set; } = true;
        [PersianName("گروه حساب ها")]
        [DefaultValue(true)]
        public bool HesabGroup { get; set; } = true;
        [PersianName("رابطه حساب معین و گروه تفصیلی")]
        [DefaultValue(true)]
        public bool MoeinTafsilGroupRelation { get; set; } = true;
    }
}
