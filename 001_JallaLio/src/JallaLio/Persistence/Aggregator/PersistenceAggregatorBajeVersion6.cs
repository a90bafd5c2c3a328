/*
 * Wires the Baje edition's repositories, all built on the single context registered as Accounting.
 * It uses GardeshTafsil_TablePersistanceRepository rather than the view variant, plus
 * Baje-specific check and PrdAnbarGardani classes. SetAggregator runs the base setup first, then
 * creates each repository around the shared context, passing the inherited TableRelationShip to
 * the order and reception repositories. Unlike the accounting aggregators, it does not check the
 * connection string. PersistenceAggregatorCrm extends this class and calls this method through
 * base.SetAggregator, so changes here also affect the CRM wiring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Accounting.Details;
using JallaLio.Persistence.Repositories.Accounting.Khazane;
using JallaLio.Persistence.Repositories.Accounting.Tolid;
using JallaLio.Persistence.Repositories.Version5Repositories.Order;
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

    public class PersistenceAggregatorBajeVersion6 : BaseAggregator {

        /// <summary>
        /// Every SetAggregator call replaces each of these properties, since the method assigns new
        /// instances unconditionally.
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
        /// Nothing is built here; SetAggregator must be called before the repositories are used.
        /// </summary>
        public PersistenceAggregatorBajeVersion6(string connectionString, WebContextHolder context) : base(connectionString, context) {
        }

        public override void SetAggregator(List<IDatabaseManager> DbContexts) {
            // With no connection-string guard, this method passes an empty connection string on to
            // the base setup and the repository constructors unchecked.
            try {
                // Takes the one context registered as Accounting; more than one throws, and none leaves
                // every repository with a null context.
                var Context = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Accounting);

                // Base setup comes first, so the assignments below win over any value it stores in
                // the same overridden properties, and TableRelationShip is read only afterwards.
                base.SetAggregator(DbContexts);

                IGardeshTafil = new GardeshTafsil_TablePersistanceRepository(Context);
                ISanad = new SanadPersistanceRepository(Context);
                ISanadDet = new SanadDetPersistenceRepository(Context);

                //sell_buy
                IOrder = new OrderPersistenceRepository(Context, TableRelationShip);
                IOrderDetail = new OrderDetPersistenceRepository(Context);

                IABAD = new AbadDetPersistanceRepository(Context);
                IOrderAbad = new OrderAbadPersistanceRepository(Context);
                //khazane
                IPardakht = new PardakhtPersistenceRepository(Context);
                IPardakhtCheckM = new PardakhtCheckMPersistanceRepository(Context);
                IPardakhtCheckSh = new PardakhtCheckShBajePersistanceRepository(Context);
                // The check repository is assigned first because the reception repository on the
                // next line takes it in its constructor.
                IReceptionCheckRepository = new ReceptionCheckBajePersistenceRepository(Context);
                IReception = new ReceptionPersistenceRepository(Context, IReceptionCheckRepository, TableRelationShip);
                IReceptionHavale = new ReceptionHavalePersistenceRepository(Context);
                IViewCheckMRepository = new ViewCheckMPersistenceRepository(Context);
                IViewCheckShRepository = new ViewCheckShPersistenceRepository(Context);
                Tolid = new TolidPersistenceRepository(Context);
                TolidFormula = new TolidFormulaPersistenceRepository(Context);

                //Sorat
                IPrdAnbarGardani = new PrdAnbarGardaniBajePersistenceRepository(Context);
            }
            catch (Exception e) {
                // The exception is logged and rethrown with its original stack trace; when the CRM
                // subclass is the caller, its own catch logs the same exception again.
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

    }
}
