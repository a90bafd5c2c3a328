/*
 * Builds the accounting edition's data-access layer on the Version5 repository classes.
 * SetAggregator checks the connection string, picks the single Accounting context from the
 * supplied list, runs the base setup, and then creates each repository around that one context.
 * Each repository is exposed through an overridden property, so callers must invoke SetAggregator
 * after construction before reading any of them. Any failure after the connection-string check is
 * logged through WebErrorLog and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Accounting.Details;
using JallaLio.Persistence.Repositories.Accounting.Khazane;
using JallaLio.Persistence.Repositories.Accounting.Tolid;
using JallaLio.Persistence.Repositories.Version5Repositories;
using JallaLio.Persistence.Repositories.Version5Repositories.Check;
using JallaLio.Persistence.Repositories.Version5Repositories.Order;
using JallaLio.Persistence.Repositories.Version5Repositories.Pardakht;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using JallaLio.Persistence.Repositories.Version5Repositories.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Core.Repository.Accounting.Khazane;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using JallaLio.Persistence.Repository;
using Core.Repository;

namespace JallaLio.Persistence.Aggregator {
    /// <summary>
    /// Wires the accounting edition's repositories to the Version5 persistence classes, all sharing
    /// the one context registered as EnCacheConfig.Accounting.
    /// </summary>
    public class PersistenceAggregatorAccountingVersion5 : BaseAggregator {

        /// <summary>
        /// Each override is an auto-property with its own backing field, so it stays null until
        /// SetAggregator assigns it, and its public setter lets other code replace a repository
        /// afterwards.
        /// </summary>
        public override IGardeshTafsilRepository IGardeshTafil { get; set; }
        public override ISanadRepository ISanad { get; set; }
        public override ISanad_DetRepository ISanadDet { get; set; }

        public override IOrderAbadRepository IOrderAbad { get; set; }
        public override IOrderRepository IOrder { get; set; }
        public override IOrderDetailRepository IOrderDetail { get; set; }
        public override IAbadDetRepository IABAD { get; set; }

        public override IPardakhtRepository IPardakht { get; set; }
        public override IPardakhtCheckShRepository IPardakhtCheckSh { get; set; }
        public override IPardakhtCheckMRepository IPardakhtCheckM { get; set; }


        public override IReceptionRepository IReception { get; set; }
        public override IReceptionCheckRepository IReceptionCheckRepository { get; set; }
        public override IReceptionHavaleRepository IReceptionHavale { get; set; }

        public override IViewCheckMRepository IViewCheckMRepository { get; set; }
        public override IViewCheckShRepository IViewCheckShRepository { get; set; }

        public override ITolidFormulaRepository TolidFormula { get; set; }
        public override ITolidRepository Tolid { get; set; }

        /// <summary>
        /// The constructor only hands its arguments to the base; no repository exists until
        /// SetAggregator runs.
        /// </summary>
        public PersistenceAggregatorAccountingVersion5(string connectionString, WebContextHolder context) : base(connectionString, context) {
        }

        public override void SetAggregator(List<IDatabaseManager> DbContexts) {
            // The guard sits outside the try block, so this exception reaches the caller without
            // being written to WebErrorLog.
            if (string.IsNullOrEmpty(this.ConnectionString)) {
                throw new NullReferenceException("SqlConnectionSting is null or empty!!");
            }

            // The cast to ContextHolder below passes a null result through but throws
            // InvalidCastException if the Accounting entry is a different IDatabaseManager type;
            // either way, exceptions inside this block are logged and rethrown.
            try {
                // SingleOrDefault throws if more than one context is registered as Accounting and yields
                // null if none is, in which case every repository below is built around a null
                // context.
                var Context = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Accounting);

                // Base setup runs before the assignments below, so any value it stores in the same
                // overridden properties is replaced here.
                base.SetAggregator(DbContexts);

                IGardeshTafil = new GardeshTafsil_ViewPersistenceRepository(Context);
                ISanad = new SanadV5PersistenceRepository(Context);
                ISanadDet = new SanadDetailV5PersistenceRepository(Context);

                //sell_buy
                IOrder = new OrderVersion5PersistenceRepository(Context);
                IOrderDetail = new OrderDetailVersion5PersistenceRepository(Context);

                IABAD = new OrderAbadDetVersion5PersistenceRepository(Context);
                IOrderAbad = new OrderAbadVersion5PersistenceRepository(Context);
                //khazane
                IPardakht = new PardakhtVersion5PersistenceRepository(Context);
                IPardakhtCheckM = new PardakhtCheckMVersion5PersistenceRepository(Context);
                IPardakhtCheckSh = new PardakhtCheckShVersion5PersistenceRepository(Context);
                // In this edition the reception repository gets only the context, so where it sits
                // among the assignments does not depend on the check repository.
                IReception = new ReceptionVersion5PersistenceRepository(Context);
                IReceptionCheckRepository = new ReceptionCheckVersion5PersistenceRepository(Context);
                IReceptionHavale = new ReceptionHavaleVersion5PersistenceRepository(Context);
                IViewCheckMRepository = new ViewCheckMVersion5PersistenceRepository(Context);
                IViewCheckShRepository = new ViewCheckShVersion5PersistenceRepository(Context);
                // Tolid and TolidFormula, like every other repository here, receive the same
                // Context instance, so they all read through one shared context.
                Tolid = new TolidVersion5PersistenceRepository(Context);
                TolidFormula = new TolidFormulaVersion5PersistenceRepository(Context);

                //Sorat
                IPrdAnbarGardani = new PrdAnbarGardaniAccountingPersistenceRepository(Context);
            }
            catch (Exception e) {
                // Repositories assigned before a failing constructor keep their new values while
                // the rest keep their earlier ones, so a logged failure can leave the aggregator
                // partly rewired.
                WebErrorLog.Instance.StartLog(e);
                // The bare throw keeps the original stack trace of the logged exception.
                throw;
            }
        }

    }
}
