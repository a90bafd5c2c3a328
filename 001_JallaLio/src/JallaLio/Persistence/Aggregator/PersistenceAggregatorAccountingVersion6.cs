/*
 * Builds the Version6 accounting data-access layer around the one context registered as
 * Accounting. Most repositories are the classes without Version5 in their names, while the
 * order-abad pair and the two check views still come from the Version5 set. After the
 * connection-string check and the base setup, each repository is created around the shared
 * context. The order and reception repositories also receive the inherited TableRelationShip, and
 * reception receives the check repository built just before it. Errors inside the setup are logged
 * to WebErrorLog and rethrown.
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
    public class PersistenceAggregatorAccountingVersion6 : BaseAggregator {

        /// <summary>
        /// Public setters let code outside the class replace any of these repositories once
        /// SetAggregator has filled them.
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
        /// Construction stores nothing of its own; all repository creation is deferred to
        /// SetAggregator.
        /// </summary>
        public PersistenceAggregatorAccountingVersion6(string connectionString, WebContextHolder context)
            : base(connectionString, context) {
        }

        /// <summary>
        /// Same contract as the Version5 aggregator: the repositories are null until this runs, and
        /// it needs exactly one Accounting context.
        /// </summary>
        public override void SetAggregator(List<IDatabaseManager> DbContexts) {
            // This check is made before the try, so this exception skips the WebErrorLog call
            // below.
            if (string.IsNullOrEmpty(this.ConnectionString)) {
                throw new NullReferenceException("SqlConnectionSting is null or empty!!");
            }

            try {
                // A missing Accounting context is not caught here; it only surfaces when a repository
                // uses the null context.
                var Context = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Accounting);

                // Base setup runs before the assignments, so TableRelationShip, which is passed to
                // the order and reception repositories, is read only after the base has run. The
                // assignments below also replace anything the base stored in these overridden
                // properties.
                base.SetAggregator(DbContexts);

                IGardeshTafil = new GardeshTafsil_ViewPersistenceRepository(Context);
                // Fully qualified names pin these three types to the
                // JallaLio.Persistence.Repositories namespace.
                ISanad = new JallaLio.Persistence.Repositories.SanadPersistanceRepository(Context);
                ISanadDet = new JallaLio.Persistence.Repositories.SanadDetPersistenceRepository(Context);

                //sell_buy
                IOrder = new JallaLio.Persistence.Repositories.OrderPersistenceRepository(Context, TableRelationShip);
                IOrderDetail = new JallaLio.Persistence.Repositories.OrderDetPersistenceRepository(Context);

                IABAD = new OrderAbadDetVersion5PersistenceRepository(Context);
                IOrderAbad = new OrderAbadVersion5PersistenceRepository(Context);
                //khazane
                IPardakht = new PardakhtPersistenceRepository(Context);
                IPardakhtCheckM = new PardakhtCheckMPersistanceRepository(Context);
                IPardakhtCheckSh = new PardakhtCheckShAccountingPersistanceRepository(Context);
                // IReceptionCheckRepository has to be assigned before IReception because the
                // reception repository takes it as a constructor argument. Swapping the two lines
                // would pass the property's earlier value, which is null unless something set it
                // before this call.
                IReceptionCheckRepository = new ReceptionCheckAccountingPersistenceRepository(Context);
                IReception = new ReceptionPersistenceRepository(Context, IReceptionCheckRepository, TableRelationShip);
                IReceptionHavale = new ReceptionHavalePersistenceRepository(Context);
                IViewCheckMRepository = new ViewCheckMVersion5PersistenceRepository(Context);
                IViewCheckShRepository = new ViewCheckShVersion5PersistenceRepository(Context);
                // All repositories share the single Context instance picked above.
                Tolid = new TolidPersistenceRepository(Context);
                TolidFormula = new TolidFormulaPersistenceRepository(Context);

                //Sorat
                IPrdAnbarGardani = new PrdAnbarGardaniAccountingPersistenceRepository(Context);
            }
            catch (Exception e) {
                // Repositories assigned before a failing constructor keep their new values, so a
                // logged failure can leave the aggregator partly rewired; the bare throw preserves
                // the original stack trace.
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
    }
}
