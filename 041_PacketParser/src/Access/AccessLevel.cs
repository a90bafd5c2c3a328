/*
 * Holds per-user permission flags and works out which data sets a permission edit requires to be
 * reset. ToolsAccess and UserAccess are plain groups of boolean switches, each starting true and
 * tagged with a PersianName label and a matching DefaultValue. UserAccessChanges takes the user
 * record before and after an edit, and its constructor runs EvaluateChanges. That method compares
 * permission groups, the Sandogh, Bank, Depot and Visitor fields and the group lists, and raises
 * Reset flags for products, product groups, customers, customer groups, the account tree and
 * depots. Callers read HasChanged or single flags afterwards; an exception is logged and keeps the
 * flags raised so far.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PacketParser.Access
{
    /// <summary>
    /// Each property is a switch for one tool or help screen; the initializer and DefaultValue both
    /// give true, so a new instance grants everything until a flag is cleared.
    /// </summary>
    public class ToolsAccess
    {
        [PersianNameAttribute.PersianName("طراح گزارشات")]
        [DefaultValue(true)]
        public bool Tools_ReportDesign { get; set; } = true;


        [PersianNameAttribute.PersianName("ماشین حساب")]
        [DefaultValue(true)]
        public bool Tools_Calculator { get; set; } = true;


        [PersianNameAttribute.PersianName("دفترچه یادداشت")]
        [DefaultValue(true)]
        public bool Tools_Notebook { get; set; } = true;


        [PersianNameAttribute.PersianName("کتابچه راهنما ")]
        [DefaultValue(true)]
        public bool Tools_Rahnama { get; set; } = true;


        [PersianNameAttribute.PersianName("مشخصات نرم افزار")]
        [DefaultValue(true)]
        public bool Tools_Software { get; set; } = true;


        [PersianNameAttribute.PersianName("راس گیری")]
        [DefaultValue(true)]
        public bool Tools_RasGiri { get; set; } = true;


        [PersianNameAttribute.PersianName("درباره ما ...")]
        [DefaultValue(true)]
        public bool Tolls_About { get; set; } = true;


        [PersianNameAttribute.PersianName("فعال سازی")]
        [DefaultValue(true)]
        public bool Tools_Activate { get; set; } = true;


        [PersianNameAttribute.PersianName("تنظیمات ویژه اصناف")]
        [DefaultValue(true)]
        public bool Tools_TanzimatevijeAsnaf { get; set; } = true;


        [PersianNameAttribute.PersianName("تغییر رمز مدیریت")]
        [DefaultValue(true)]
        public bool Tools_AdminPass { get; set; } = true;


        [PersianNameAttribute.PersianName("انتقال سال مالی")]
        [DefaultValue(true)]
        public bool Tools_MaliYearTransfer { get; set; } = true;


        [PersianNameAttribute.PersianName("مرتب سازي شماره اسناد براساس تاريخ")]
        [DefaultValue(true)]
        public bool Tools_SanadSort { get; set; } = true;


        [PersianNameAttribute.PersianName("لاگ گیری عملکرد کاربران")]
        [DefaultValue(true)]
        public bool Tools_Log { get; set; } = true;


        [PersianNameAttribute.PersianName("راهنمای آموزشی obvotix")]
        [DefaultValue(true)]
        public bool GuidCenter { get; set; } = true;


        [PersianNameAttribute.PersianName("مقالات آموزشی obvotix")]
        [DefaultValue(true)]
        public bool Maghalat { get; set; } = true;


        [PersianNameAttribute.PersianName("ثبت درخواست و مشاوره")]
        [DefaultValue(true)]
        public bool Moshavere { get; set; } = true;


        [PersianNameAttribute.PersianName("سئوالات متداول")]
        [DefaultValue(true)]
        public bool Questions { get; set; } = true;


        [PersianNameAttribute.PersianName("مرکز دانلود نرم افزار")]
        [DefaultValue(true)]
        public bool DownloadCenter { get; set; } = true;


        [PersianNameAttribute.PersianName("مرکز به روز رسانی")]
        [DefaultValue(true)]
        public bool UpdateCenter { get; set; } = true;


    }


    /// <summary>
    /// Switches for the user-management screens; like ToolsAccess, every flag starts true.
    /// </summary>
    public class UserAccess
    {


        [PersianNameAttribute.PersianName("مشاهده لیست کاربران")]
        [DefaultValue(true)]
        public bool User_See { get; set; } = true;


        [PersianNameAttribute.PersianName("افزودن کاربر جدید")]
        [DefaultValue(true)]
        public bool User_Insert { get; set; } = true;


        [PersianNameAttribute.PersianName("حذف کاربران")]
        [DefaultValue(true)]
        public bool User_Delete { get; set; } = true;


        [PersianNameAttribute.PersianName("ویرایش کاربران")]
        [DefaultValue(true)]
        public bool User_Update { get; set; } = true;


        [PersianNameAttribute.PersianName("تعیین سطح دسترسی کاربران")]
        [DefaultValue(true)]
        public bool User_Access { get; set; } = true;


    }

    /// <summary>
    /// Result of comparing two WebUserAcc records. Each Reset flag has a private setter, so outside
    /// code can change it only through its public Edit twin.
    /// </summary>
    public class UserAccessChanges
    {

        #region Products
        public bool ResetProductsGroup { get; private set; }

        /// <summary>
        /// Public read-write alias of ResetProductsGroup; the Edit/Reset pairs below follow the
        /// same pattern.
        /// </summary>
        public bool EditProductsGroup
        {
            get { return ResetProductsGroup; }
            set { ResetProductsGroup = value; }
        }

        public bool ResetProducts { get; private set; }

        public bool EditProducts
        {
            get { return ResetProducts; }
            set { ResetProducts = value; }
        }
        #endregion

        #region Customer
        /// <summary>
        /// Backing field for ResetCustomers, needed because its setter has a side effect.
        /// </summary>
        private bool resetCustomers;

        public bool ResetCustomers
        {
            get { return resetCustomers; }
            // Any assignment, true or false, also raises ResetHesabTree, so setting EditCustomers
            // to false still leaves the account tree marked for reset.
            private set
            {
                resetCustomers = value;
                // اگر کاربری اشخاص او تغییر کرده موردند رو هم باید ریست کرد
                this.ResetHesabTree = true;
            }
        }

        public bool EditCustomers
        {
            get { return ResetCustomers; }
            set { ResetCustomers = value; }
        }

        public bool ResetCustomersGroup { get; private set; }

        public bool EditCustomersGroup
        {
            get { return ResetCustomersGroup; }
            set { ResetCustomersGroup = value; }
        }
        #endregion

        #region Tafsili
        public bool ResetHesabTree { get; private set; }

        public bool EditHesabTree
        {
            get { return ResetHesabTree; }
            set { ResetHesabTree = value; }
        }
        #endregion

        #region Depot
        public bool ResetDepot { get; private set; }

        public bool EditDepot
        {
            get { return ResetDepot; }
            set { ResetDepot = value; }
        }
        #endregion


        public bool ResetKol { get; private set; }

        public bool ResetTafsil { get; private set; }

        public bool ResetProductAttribute { get; private set; }

        public bool ResetMoein { get; private set; }

        /// <summary>
        /// ORs nine of the Reset flags; ResetProductAttribute is not among them.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return (ResetHesabTree
                    || ResetCustomersGroup
                    || ResetCustomers
                    || ResetProducts
                    || ResetProductsGroup
                    || ResetDepot
                    || ResetKol
                    || ResetMoein
                    || ResetTafsil);
            }
        }

        /// <summary>
        /// Alias of HasChanged.
        /// </summary>
        public bool IsChanged
        {
            get { return HasChanged; }
        }

        /// <summary>
        /// Copied from OldUser.Id after evaluation; stays 0 when NewUser is null, because the
        /// constructor returns before this assignment.
        /// </summary>
        public short UserAccId { get; set; }

        public short EditUserAccId
        {
            get { return UserAccId; }
            set { UserAccId = value; }
        }

        /// <summary>
        /// Evaluates at once, so the flags are final when construction returns. A null OldUser is
        /// replaced with a new WebUserAcc so the comparison can still run; a null NewUser leaves
        /// every flag false.
        /// </summary>
        public UserAccessChanges(WebUserAcc OldUser, WebUserAcc NewUser, short depId)
        {
            // Disposed when the constructor exits, whichever path it takes.
            using var monitor = new JaegerMonitor();
            try
            {
                if (OldUser == null)
                    OldUser = new WebUserAcc();

                if (NewUser == null)
                    return;

                EvaluateChanges(OldUser, NewUser, depId);
                UserAccId = OldUser.Id;
            }
            catch (Exception exc)
            {
                // Errors are logged and swallowed, so the caller still gets an object holding
                // whatever flags were set before the failure.
                _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
            }

        }


        /// <summary>
        /// Compares the two records field by field and only ever assigns true, never lowering a
        /// flag. Later checks add to earlier ones, so the result is the union of every rule that
        /// matched.
        /// </summary>
        void EvaluateChanges(WebUserAcc OldUser, WebUserAcc NewUser, short depId)
        {
            using var jjj = new JaegerMonitor();
            // Progress marker: each step stores a number here, and the catch block writes the last
            // one reached into the error log. The numbers are labels, not a sequence.
            int line = 0;
            try
            {
                line = 100;
                // Records for different users, or records without UserAccess, are not compared,
                // and the flags stay as they were.
                if (OldUser == null || NewUser == null || OldUser.Id != NewUser.Id
                    || OldUser.UserAccess == null || NewUser.UserAccess == null)
                {
                    line = 101;
                    return;
                }

                line = 102;
                // Missing Product access on either side counts as false, so null against false
                // raises nothing. Both branches raise ResetProductsGroup, so once the guard passes
                // it always ends true; this test only decides whether ResetProducts is raised as
                // well.
                if ((OldUser?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas ?? false) !=
                    (NewUser?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas ?? false))
                {
                    line = 103;
                    this.ResetProductsGroup = ResetProducts = true;
                }
                else
                {
                    line = 104;
                    this.ResetProductsGroup = true;
                    line = 105;
                }

                line = 110;

                // Only the Id-based PrdGroupList is compared below; a non-empty Guid list just
                // writes an error log entry.
                if (NewUser.UserAccess.PrdGroupListGuid.Any())
                    Log.Error("عموجون لطفا لیست Guid رو به جای لیست Id گروه های کالا پیاده کن.");

                // If the new list is null while the old one is not, List.AddRange throws
                // ArgumentNullException; the catch then logs marker 106 and all later checks are
                // skipped.
                var prdGroupList = OldUser?.UserAccess?.PrdGroupList?.ToList();
                line = 106;
                // This AddRange writes into a copy of the old user's PrdGroupList, so OldUser's
                // list is left as it was for the counts below.
                prdGroupList?.AddRange(NewUser?.UserAccess?.PrdGroupList);
                line = 6;
                prdGroupList = prdGroupList?.Distinct().ToList();

                line = 7;
                // Catches a changed product-group set by comparing the size of the merged
                // distinct list with each side's count. Because of the AddRange above, old [1,2]
                // and new [2,3] become [1,2,2,3] before Distinct runs.
                if ((prdGroupList?.Count() ?? 0) != OldUser?.UserAccess?.PrdGroupList?.Count ||
                    (OldUser?.UserAccess?.PrdGroupList?.Count ?? 0) !=
                     NewUser?.UserAccess?.PrdGroupList?.Count ||
                    !(prdGroupList?.Any(w =>
                        NewUser?.UserAccess?.PrdGroupList.Contains(w) ?? false) ?? false))
                {
                    // Continuing the example, Distinct gives [1,2,3], whose count 3 differs from
                    // the old count 2, so this branch runs. Old [1,2] and new [2,1] give counts 2,
                    // 2 and 2 with shared members, so the else runs. A null old list compares 0
                    // with a null count, which is unequal, so it lands here too.
                    line = 8;
                    this.ResetProductsGroup = ResetProducts = true;
                }
                else
                {
                    line = 9;
                    this.ResetProductsGroup = true;
                    line = 10;
                }


                // A depot change raises ResetProducts but not ResetDepot; only the AllDepotsAccess
                // check at the end raises ResetDepot.
                if (OldUser.DepotGuid != NewUser.DepotGuid)
                {
                    this.ResetProducts = true;
                    line = 11;
                }

                // From here on the nested access groups are read without null checks, so a null
                // Product, Customers, Bardasht, Hazine, Sandogh or Bank throws, and the catch ends
                // evaluation at the last marker.
                if (OldUser.UserAccess.Product.Product_See != NewUser.UserAccess.Product.Product_See)
                {
                    this.ResetProducts = true;
                    this.ResetProductsGroup = true;
                    line = 12;
                }

                // Stock visibility affects the product list only, not the groups.
                if (OldUser.UserAccess.Product.Product_SeeMojoodi != NewUser.UserAccess.Product.Product_SeeMojoodi)
                {
                    this.ResetProducts = true;
                }

                if (OldUser.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas !=
                    NewUser.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas)
                {
                    // Assigning ResetCustomers also raises ResetHesabTree through its setter, so
                    // each customer rule marks the account tree too.
                    this.ResetCustomers = ResetCustomersGroup = true;
                    line = 13;
                }
                // row.Customers
                if (OldUser.UserAccess.Customers.Customer_See != NewUser.UserAccess.Customers.Customer_See)
                {
                    this.ResetCustomers = ResetCustomersGroup = true;
                    line = 14;
                }

                if (OldUser.VisitorId != NewUser.VisitorId)
                {
                    this.ResetCustomers = ResetHesabTree = true;
                    line = 15;
                }

                // row.Tafsili
                if (OldUser.UserAccess.Bardasht.Bardasht_SeeAccount != NewUser.UserAccess.Bardasht.Bardasht_SeeAccount)
                {
                    this.ResetHesabTree = true;
                    line = 16;
                }

                if (OldUser.UserAccess.Bardasht.Bardasht_See != NewUser.UserAccess.Bardasht.Bardasht_See)
                {
                    this.ResetHesabTree = true;
                    line = 17;
                }

                // row.Tafsili2
                if (OldUser.UserAccess.Hazine.Hazine_See != NewUser.UserAccess.Hazine.Hazine_See)
                {
                    this.ResetHesabTree = true;
                    line = 18;
                }

                if (OldUser.UserAccess.Hazine.Hazine_SeeAccount != NewUser.UserAccess.Hazine.Hazine_SeeAccount)
                {
                    this.ResetHesabTree = true;
                    line = 19;
                }

                // row.Sandogh
                if (OldUser.UserAccess.Sandogh.Sandogh_SeeMojodi != NewUser.UserAccess.Sandogh.Sandogh_SeeMojodi)
                {
                    this.ResetHesabTree = true;
                    line = 20;
                }

                if (OldUser.UserAccess.Sandogh.Sandogh_See != NewUser.UserAccess.Sandogh.Sandogh_See)
                {
                    this.ResetHesabTree = true;
                }

                // A difference in either the numeric Id or the Guid counts, so updating only one
                // of the pair is still caught.
                if (OldUser.SandoghId != NewUser.SandoghId || OldUser.SandoghGuid != NewUser.SandoghGuid)
                {
                    this.ResetHesabTree = true;
                }

                // row.Bank
                if (OldUser.UserAccess.Bank.Bank_SeeMojodi != NewUser.UserAccess.Bank.Bank_SeeMojodi)
                {
                    this.ResetHesabTree = true;
                }

                if (OldUser.UserAccess.Bank.Bank_See != NewUser.UserAccess.Bank.Bank_See)
                {
                    this.ResetHesabTree = true;
                }

                // The four bank slots are checked the same way, each on its own Id and Guid pair.
                if (OldUser.BankId1 != NewUser.BankId1 || OldUser.BankGuid1 != NewUser.BankGuid1)
                {
                    this.ResetHesabTree = true;
                }

                if (OldUser.BankId2 != NewUser.BankId2 || OldUser.BankGuid2 != NewUser.BankGuid2)
                {
                    this.ResetHesabTree = true;
                }

                if (OldUser.BankId3 != NewUser.BankId3 || OldUser.BankGuid3 != NewUser.BankGuid3)
                {
                    this.ResetHesabTree = true;
                }

                if (OldUser.BankId4 != NewUser.BankId4 || OldUser.BankGuid4 != NewUser.BankGuid4)
                {
                    this.ResetHesabTree = true;
                }

                // Tafsili Group
                line = 210;
                // The old lists are copied here, as with the product groups above, so the merge
                // below does not change OldUser.
                var TafsiliGroupList = new List<short>(OldUser?.UserAccess?.TafsilGroupList ?? new List<short>());
                // A null old list is replaced by an empty one, so the merged list then holds only
                // the new entries.
                var TafsiliGroupListGuid = new List<Guid>(OldUser?.UserAccess?.TafsilGroupJustListGuid ?? new List<Guid>());

                line = 22;
                // As with products, a null new list makes AddRange throw and ends evaluation in
                // the catch.
                TafsiliGroupList.AddRange(NewUser?.UserAccess?.TafsilGroupList);
                TafsiliGroupListGuid.AddRange(NewUser?.UserAccess?.TafsilGroupJustListGuid);
                line = 23;
                TafsiliGroupList = TafsiliGroupList.Distinct().ToList();
                TafsiliGroupListGuid = TafsiliGroupListGuid.Distinct().ToList();
                line = 24;
                // Only counts are compared, with no membership test. Old [5] and new [5,7] merge
                // to [5,7], count 2 against old 1, so the tree is reset; old [5,7] and new [7,5]
                // give 2, 2 and 2 and raise nothing.
                if (TafsiliGroupList.Count != OldUser?.UserAccess?.TafsilGroupList.Count ||
                    OldUser?.UserAccess?.TafsilGroupList.Count !=
                     NewUser?.UserAccess?.TafsilGroupList.Count)
                {
                    this.ResetHesabTree = true;
                    line = 250;
                }

                // Same count test on the Guid lists, so a change in either list alone is enough to
                // reset the tree.
                if (TafsiliGroupListGuid.Count != OldUser?.UserAccess?.TafsilGroupJustListGuid.Count ||
                    OldUser?.UserAccess?.TafsilGroupJustListGuid.Count !=
                     NewUser?.UserAccess?.TafsilGroupJustListGuid.Count)
                {
                    this.ResetHesabTree = true;
                    line = 251;
                }

                // همه بانک
                if (OldUser.AllBanksAccess != NewUser.AllBanksAccess)
                {
                    this.ResetHesabTree = true;
                    line = 26;
                }

                // همه ویزیتور
                if (OldUser.AllVisitorAccess != NewUser.AllVisitorAccess)
                {
                    // Through the ResetCustomers setter this also raises ResetHesabTree.
                    this.ResetCustomers = true;
                }

                if (OldUser.AllSandoghsAccess != NewUser.AllSandoghsAccess)
                {
                    this.ResetHesabTree = true;
                }

                // The only rule that raises ResetDepot; it also raises ResetProducts.
                if (NewUser.AllDepotsAccess != OldUser.AllDepotsAccess)
                {
                    this.ResetProducts = this.ResetDepot = true;
                    line = 27;
                }
            }
            catch (Exception exc)
            {
                // The marker shows which comparison failed; flags raised before it remain set.
                _ = WebErrorLog.ErrorLogInstance.StartLog(exc, $"The Error Line IS :{line} ");
            }
        }
    }
}
