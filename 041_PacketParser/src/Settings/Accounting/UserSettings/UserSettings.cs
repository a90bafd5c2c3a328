/*
 * Holds one user's whole settings tree: a section object per area (Checks, CustomerS, Print,
 * Products and so on), a Modified stamp, and several Guid and number lists. The class is also its
 * own mapper. MapAsync copies a source UserSettings into a destination without reusing the
 * source's section or list objects, and MapListAsync applies that copy across a sequence. Every
 * section and list starts initialised, so a new instance has no null members unless one is
 * assigned.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserSettings : Serializable<UserSettings>, IItemAsyncMapper<UserSettings, UserSettings>
    {
        /// <summary>
        /// A null source gives null, even when a destination was passed in. Otherwise the
        /// destination, or a new one, is filled section by section and returned. If any step
        /// throws, the exception is logged and the partly filled destination is returned, so the
        /// result alone does not show whether the copy finished.
        /// </summary>
        public async Task<UserSettings> MapAsync(string contextGuid, UserSettings source, UserSettings destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                if (destination is null)
                    destination = new UserSettings();
                destination.Modified = source.Modified;
                destination.CusMotafaregheList = source?.CusMotafaregheList?.ToList();
                // ToList gives the destination its own list. A null source list stays null rather
                // than becoming empty.
                destination.NumberList = source.NumberList?.ToList();
                // Each section is rebuilt by parsing the text its ToString() returns with
                // FromJson, so this relies on that text being the section's JSON. When a source
                // section is null, the destination keeps what it had, which for a new destination
                // is the default instance.
                if (source.Checks != null)
                {
                    destination.Checks = source.Checks.ToString().FromJson<UserCheckSettings>();
                }
                if (source.VisitingTour != null)
                {
                    destination.VisitingTour = source.VisitingTour.ToString().FromJson<UserVisitingTour>();
                }
                if (source.CustomerS != null)
                {
                    destination.CustomerS = source.CustomerS.ToString().FromJson<UserCustomerSettings>();
                }
                if (source.Print != null)
                {
                    destination.Print = source.Print.ToString().FromJson<UserPrintSettings>();
                }
                if (source.Products != null)
                {
                    destination.Products = source.Products.ToString().FromJson<UserProductSettings>();
                }
                if (source.Sell != null)
                {
                    destination.Sell = source.Sell.ToString().FromJson<UserSellSettings>();
                }
                if (source.Order != null)
                {
                    destination.Order = source.Order.ToString().FromJson<UserOrderSettings>();
                }
                if (source.Barcode != null)
                {
                    destination.Barcode = source.Barcode.ToString().FromJson<UserBarcodeSettings>();
                }
                if (source.OtherSettings != null)
                {
                    destination.OtherSettings = source.OtherSettings.ToString().FromJson<UserOtherSettings>();
                }
                if (source.Hesabs != null)
                {
                    destination.Hesabs = source.Hesabs.ToString().FromJson<UserHesabSettings>();
                }
                if (source.Resids != null)
                {
                    // UserResidSettings is rebuilt by hand, carrying over only DisplayFilterDate,
                    // DisplayFilterStatus and a copied SelectedStatus list.
                    destination.Resids = new UserResidSettings { DisplayFilterDate = source.Resids.DisplayFilterDate, DisplayFilterStatus = source.Resids.DisplayFilterStatus, SelectedStatus = source.Resids.SelectedStatus?.ToList() };
                }
                if (source.CusMotafaregheList != null)
                {
                    destination.CusMotafaregheList = source.CusMotafaregheList.ToString().FromJson<List<Guid>>();
                }
                // The template lists follow the same rule as NumberList: a new list per document
                // type, with null kept as null.
                destination.OrderSellTemplateGuidList = source.OrderSellTemplateGuidList?.ToList();
                destination.OrderBuyTemplateGuidList = source.OrderBuyTemplateGuidList?.ToList();
                destination.OrderBackSellTemplateGuidList = source.OrderBackSellTemplateGuidList?.ToList();
                destination.OrderBackBuyTemplateGuidList = source.OrderBackBuyTemplateGuidList?.ToList();
                destination.PishFatorTemplateGuidList = source.PishFatorTemplateGuidList?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Delegates to the MapListAsync extension on the source sequence with this instance as the
        /// item mapper. How a null source or destination is handled depends on that helper.
        /// </summary>
        public Task<List<UserSettings>> MapListAsync(string contextGuid, IEnumerable<UserSettings> source, List<UserSettings> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this,destination,tranName);
        }

        /// <summary>
        /// Each section is created here. A fresh instance, including the one MapAsync builds for a
        /// null destination, therefore already holds defaults for every area.
        /// </summary>
        public UserCheckSettings Checks { set; get; } = new UserCheckSettings();
        public UserVisitingTour VisitingTour { set; get; } = new UserVisitingTour();
        public UserCustomerSettings CustomerS { set; get; } = new UserCustomerSettings();
        public UserPrintSettings Print { set; get; } = new UserPrintSettings();
        public UserProductSettings Products { set; get; } = new UserProductSettings();
        public UserSellSettings Sell { set; get; } = new UserSellSettings();
        public UserOrderSettings Order { set; get; } = new UserOrderSettings();
        public UserBarcodeSettings Barcode { set; get; } = new UserBarcodeSettings();
        public UserOtherSettings OtherSettings { set; get; } = new UserOtherSettings();
        public UserHesabSettings Hesabs { set; get; } = new UserHesabSettings();
        public UserResidSettings Resids { set; get; } = new UserResidSettings();
        /// <summary>
        /// Modified starts at a fixed early date instead of DateTime.MinValue, and MapAsync copies
        /// it unchanged.
        /// </summary>
        public DateTime Modified { set; get; } = new DateTime(2000, 1, 1);
        /// <summary>
        /// The list starts empty, not null, while MapAsync can still set it to null when the
        /// source's list is null.
        /// </summary>
        public List<Guid> CusMotafaregheList { set; get; } = new List<Guid>();
        // Orders this user marked as templates, per document type (order list, 033; order repository, JallaLio).
        public List<Guid> OrderSellTemplateGuidList { set; get; } = new List<Guid>();
        public List<Guid> OrderBuyTemplateGuidList { set; get; } = new List<Guid>();
        public List<Guid> OrderBackSellTemplateGuidList { set; get; } = new List<Guid>();
        public List<Guid> OrderBackBuyTemplateGuidList { set; get; } = new List<Guid>();
        public List<Guid> PishFatorTemplateGuidList { set; get; } = new List<Guid>();
        // The user's call-centre extension numbers (cashier window's number list, 033; agents' calls report, JallaLio).
        public List<PacketParser.Issabel.SolvereneNumber> NumberList { set; get; } = new List<PacketParser.Issabel.SolvereneNumber>();
    }
}
