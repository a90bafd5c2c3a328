using System;
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Log = Serilog.Log;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using Microsoft.Data.SqlClient;
using SignalRCoreConnectionCore;
using System.Collections.Concurrent;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Builds the accounting model by running one configuration step per area on the same
        /// builder. Steps run in the listed order, and where two steps configure the same entity or
        /// relationship, the later call's settings win.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // An exception from any step that reaches here is logged and rethrown, so the context
            // is never used with a partly configured model.
            try
            {
                // Runs first so the base configuration is in place before the area steps add to it
                // or override it.
                base.OnModelCreating(modelBuilder);
                OnModelCreatingHesabGroup(modelBuilder);
                OnModelCreatingTafsilGroup(modelBuilder);
                OnModelCreatingMoein(modelBuilder);
                OnModelCreatingKol(modelBuilder);
                OnModelCreatingTafsil(modelBuilder);
                OnModelCreatingGardeshTafsil(modelBuilder);
                OnModelCreatingSuggestedBank(modelBuilder);
                OnModelCreatingTafsilNumbers(modelBuilder);
                OnModelCreatingMoeinTafsilGroupRelation(modelBuilder);
                OnModelCreatingAccount(modelBuilder);
                OnModelCreatingCustomer(modelBuilder);
                OnModelCreatingCustomerGroup(modelBuilder);
                OnModelCreatingCustomerTitle(modelBuilder);
                OnModelCreatingCustomerCard(modelBuilder);
                OnModelCreatingProduct(modelBuilder);
                OnModelCreatingProductVahed(modelBuilder);
                OnModelCreatingProductGroup(modelBuilder);
                OnModelCreatingBarcode(modelBuilder);
                OnModelCreatingDepot(modelBuilder);
                OnModelCreatingKardex(modelBuilder);
                OnModelCreatingPrdAnbarRelation(modelBuilder);
                OnModelCreatingPrdSerial(modelBuilder);
                OnModelCreatingDepEnteqal(modelBuilder);
                OnModelCreatingAnbarGardani(modelBuilder);
                OnModelCreatingAnbarGardaniDetail(modelBuilder);
                OnModelCreatingResid(modelBuilder);
                OnModelCreatingPrdTechnical(modelBuilder);
                OnModelCreatingPrdAttrebute(modelBuilder);
                OnModelCreatingTozieList(modelBuilder);
                OnModelCreatingProductPriceUpdate(modelBuilder);
                OnModelCreatingProductDecimalRelation(modelBuilder);
                OnModelCreatingProductGroupRelation(modelBuilder);
                OnModelCreatingOrder(modelBuilder);
                OnModelCreatingOrderDetail(modelBuilder);
                OnModelCreatingOrderAbad(modelBuilder);
                OnModelCreatingFareOrderCredit(modelBuilder);
                OnModelCreatingTempBill(modelBuilder);
                OnModelCreatingUserAcc(modelBuilder);
                OnModelCreatingCashier(modelBuilder);
                OnModelCreatingPardakht(modelBuilder);
                OnModelCreatingPardakhtHavale(modelBuilder);
                OnModelCreatingPardakhtNaqd(modelBuilder);
                OnModelCreatingPardakhtChequeM(modelBuilder);
                OnModelCreatingPardakhtChequeSh(modelBuilder);
                OnModelCreatingChequeShOperation(modelBuilder);
                OnModelCreatingPardakhtChequeEntezami(modelBuilder);
                OnModelCreatingReception(modelBuilder);
                OnModelCreatingReceptionCheque(modelBuilder);
                OnModelCreatingReceptionHavale(modelBuilder);
                OnModelCreatingReceptionNaqd(modelBuilder);
                OnModelCreatingChequeBook(modelBuilder);
                OnModelCreatingChequeMOperation(modelBuilder);
                OnModelCreatingReceptionChequeEntezami(modelBuilder);
                OnModelCreatingSanad(modelBuilder);
                OnModelCreatingSanadDetail(modelBuilder);
                OnModelCreatingSanadPrint(modelBuilder);
                OnModelCreatingSanadStatusReport(modelBuilder);
                OnModelCreatingViewSanadDetail(modelBuilder);
                OnModelCreatingViewSanadDetailCover(modelBuilder);
                OnModelCreatingSanadStatusLog(modelBuilder);
                OnModelCreatingAghsatSh(modelBuilder);
                OnModelCreatingAghsatM(modelBuilder);
                OnModelCreatingTafsilSelection(modelBuilder);
                OnModelCreatingProductSelection(modelBuilder);
                OnModelCreatingProductGroupSelection(modelBuilder);
                OnModelCreatingTolid(modelBuilder);
                OnModelCreatingTolidExport(modelBuilder);
                OnModelCreatingTolidHazine(modelBuilder);
                OnModelCreatingTolidMavad(modelBuilder);
                OnModelCreatingTolidSummary(modelBuilder);
                OnModelCreatingTolidFormulaExport(modelBuilder);
                OnModelCreatingTolidFormulaMavad(modelBuilder);
                OnModelCreatingTolidFormulaHazine(modelBuilder);
                OnModelCreatingDiscountCoupon(modelBuilder);
#if false // 001's Add_CouponEntityRelation drops these two tables (CouponEntityRelation replaces them)
                OnModelCreatingProductCouponRelation(modelBuilder);
                OnModelCreatingCustomerCouponRelation(modelBuilder);
#endif
                OnModelCreatingDecimal(modelBuilder);
                OnModelCreatingFullTextWord(modelBuilder);
                OnModelCreatingGps(modelBuilder);
                OnModelCreatingVisit(modelBuilder);
                OnModelCreatingIndex(modelBuilder);
                OnModelCreatingLastPrice(modelBuilder);
                OnModelCreatingCallCenter(modelBuilder);
                OnModelCreatingLottery(modelBuilder);
                OnModelCreatingRasGiri(modelBuilder);
                OnModelCreatingNote(modelBuilder);
                OnModelCreatingVam(modelBuilder);
                OnModelCreatingTtms(modelBuilder);
                OnModelCreatingServiceReceiptDetailRelation(modelBuilder);
                OnModelCreatingCustomerReceiptRelation(modelBuilder);
                OnModelCreatingPlacement(modelBuilder);
                OnModelCreatingReceipt(modelBuilder);
                // The steps 001's pieces of this context add.
                OnModelCreatingAIPrompt(modelBuilder);
                OnModelCreatingCustomerGroupRelation(modelBuilder);
                OnModelCreatingDepotReceipt(modelBuilder);
                OnModelCreatingEvaluation(modelBuilder);
                OnModelCreatingOpenInvoice(modelBuilder);
                OnModelCreatingProductPriceLevel(modelBuilder);
                OnModelCreatingProductPriceRelation(modelBuilder);
                OnModelCreatingReservation(modelBuilder);
                OnModelCreatingSanadStatusReportUpdates(modelBuilder);
                OnModelCreatingShippingMark(modelBuilder);
                OnModelCreatingShortCut(modelBuilder);
                OnModelCreatingTax(modelBuilder);
                OnModelCreatingTempBarcodePrint(modelBuilder);
                OnModelCreatingViewChequeM(modelBuilder);
                OnModelCreatingViewChequeSh(modelBuilder);
            }
            catch (Exception e)
            {
                // The message template is empty; the exception object carries the detail.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Declared virtual so these sets can be overridden, for example by test doubles.
        /// </summary>
        public virtual DbSet<HesabTypes> HesabType { get; set; }
        public virtual DbSet<TolidFormula> TolidFormulas { get; set; }
#if false // ViewCheckM and ViewCheckSh: 001 declares them, that copy is built
        public virtual DbSet<ViewCheckM> ViewCheckM { get; set; }
        public virtual DbSet<ViewCheckSh> ViewCheckSh { get; set; }
#endif
        public virtual DbSet<TableRelationShip> TableRelationShip { get; set; }
        public virtual DbSet<VisitorArea> VisitorAreas { get; set; }
    }

}
