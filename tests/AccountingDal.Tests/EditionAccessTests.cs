/*
 * Checks the menu-access class of each edition level against a configuration built by Config from
 * a fresh AccessLevel and a list of active packages. Each test builds one level's class from that
 * configuration and reads its boolean menu properties. The tests assert which menus each level
 * opens and which it keeps closed. They also check that clearing one right closes only its own
 * menu, and that a package in the list shows through HasTolidPackage or AddTolid. The Baje classes
 * are checked the same way, one level at a time.
 */
using System.Collections.Generic;
using AccountingDal.Access;
using AccountingDal.Access.Accounting;
using AccountingDal.Access.Baje;
using PacketParser.Access;
using PacketParser.Entities;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// The edition access sets (Access/, Access/Baje/) that the main window picks by licence level:
    /// each level opens the menus it lists, for a user who holds every right.
    /// </summary>
    public class EditionAccessTests
    {
        /// <summary>
        /// Each call makes a new AccessLevel and a new list, so a test that changes
        /// config.UserAccess affects only the menus built from that config. With no packages given,
        /// the list is empty.
        /// </summary>
        private static MenuAccessConfig Config(params Package[] packages)
            => new MenuAccessConfig { UserAccess = new AccessLevel(), ActivePackages = new List<Package>(packages) };

        [Fact]
        public void BasicLevel_OpensItsOwnMenusOnly()
        {
            var menu = new clsPrimaryAccess(Config());
            Assert.True(menu.Settings);
            Assert.True(menu.Backup);
            Assert.True(menu.Payamak);
            Assert.True(menu.CMFile);
            Assert.True(menu.CallingLog);
            Assert.False(menu.Zayeat);          // medium and up
            Assert.False(menu.PrdListSelected); // professional and up
            Assert.False(menu.ReportGenerator);
            Assert.False(menu.Decimal);         // premium
        }

        [Fact]
        public void MediumLevel_AddsWasteTransfersAndReceipts()
        {
            var menu = new clsMediumAccess(Config());
            Assert.True(menu.Settings);
            Assert.True(menu.Zayeat);
            Assert.True(menu.RPTZayeat);
            Assert.True(menu.AddResid);
            Assert.True(menu.ProductsEnteghal);
            Assert.False(menu.PrdListSelected);
            Assert.False(menu.Decimal);
        }

        [Fact]
        public void ProfessionalLevel_AddsSelectionListsAndReportDesigner()
        {
            var menu = new clsProfessionalAccess(Config());
            Assert.True(menu.Zayeat);
            Assert.True(menu.PrdListSelected);
            Assert.True(menu.CustListSelected);
            Assert.True(menu.ReportGenerator);
            Assert.True(menu.TarazeHesab);
            Assert.False(menu.Decimal);
            Assert.False(menu.DocumentTransfer);
        }

        [Fact]
        public void PremiumLevel_AddsDecimalsSerialsAndDocumentTransfer()
        {
            var menu = new clsPremiumAccess(Config());
            Assert.True(menu.PrdListSelected);
            Assert.True(menu.Decimal);
            Assert.True(menu.PrdSerial);
            Assert.True(menu.DocumentTransfer);
            Assert.True(menu.SpecialInformation);
        }

        [Fact]
        public void AMenuFollowsTheUsersRight()
        {
            var config = Config();
            // Only the waste insert right is cleared. The medium class then closes the waste menu,
            // while the receipt menu, which is tied to other rights, stays open.
            config.UserAccess.Zayeat.Zayeat_Insert = false;
            var menu = new clsMediumAccess(config);
            Assert.False(menu.Zayeat);
            Assert.True(menu.AddResid);
        }

        [Fact]
        public void ProductionPackage_IsSeenOnlyWhenActive()
        {
            Assert.False(new clsPrimaryAccess(Config()).HasTolidPackage);
            // Both objects have the same level and the same rights and differ only in their
            // package list, so the flag turns on only when Package.Tolid is in ActivePackages.
            Assert.True(new clsPrimaryAccess(Config(Package.Tolid)).HasTolidPackage);
        }

        [Fact]
        public void BajeLevels_OpenMoreStepByStep()
        {
            var level1 = new clsBajeLevel1(Config());
            Assert.True(level1.Settings);
            Assert.False(level1.PrdSerial);
            Assert.False(level1.PrdAnbarGardani);
            Assert.False(level1.Decimal);
            Assert.False(level1.AddTolid); // production needs the edition package

            // The only difference from level1 above is the edition package in the list, and it
            // alone opens the production menu.
            Assert.True(new clsBajeLevel1(Config(Package.نسخه_فرهنگی)).AddTolid);

            var level2 = new clsBajeLevel2(Config());
            // Level 2 still keeps the stock-count menu closed; only the level 3 class below opens
            // it.
            Assert.False(level2.PrdAnbarGardani);

            var level3 = new clsBajeLevel3(Config());
            Assert.True(level3.PrdAnbarGardani);
            Assert.True(level3.PrdAnbarGardani_Report);
            Assert.True(level3.RPTSanad_All);
        }
    }
}
