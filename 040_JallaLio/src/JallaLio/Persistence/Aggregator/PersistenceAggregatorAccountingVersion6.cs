/*
 * Builds the accounting repositories for the version 6 schema. SetAggregator finds the accounting
 * context among the given database managers and runs BaseAggregator's setup. It then binds a new
 * repository for each overridden property to that context. The implementations are mixed: sanad,
 * order, payment, reception and production use the non-Version5 classes, while order abad, abad
 * detail and the two check views keep the Version5 ones. The constructor assigns no repository, so
 * SetAggregator must run first.
 */
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting.Details;
using JallaLio.Persistence.Repositories.Accounting.Khazane;
using JallaLio.Persistence.Repositories.Accounting.Tolid;
using JallaLio.Persistence.Repositories.Version5Repositories;
using JallaLio.Persistence.Repositories.Version5Repositories.Check;
using JallaLio.Persistence.Repositories.Version5Repositories.Order;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using JallaLio.Persistence.Repository;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace  JallaLio.Persistence.Aggregator
{
  public  class PersistenceAggregatorAccountingVersion6 : BaseAggregator
    {
        /// <summary>
        /// Auto-property overrides with no initializer; each SetAggregator call assigns them anew.
        /// </summary>
        public override IGardeshTafsilRepository IGardeshTafil { get; set; }
        public override ISanadRepository ISanad { get; set; }
        public override ISanad_DetRepository ISanadDet { get; set; }
        public override IOrderAbadRepository IOrderAbad { get; set; }
        public override IOrderRepository IOrder { get; set; }
        public override IOrderDetailRepository IOrderDetail { get; set; }
        public override IAbadDetRepository IABAD { get; set; }
        public override IPardakhtRepository IPardakht { get; set; }
        public override JallaLio.Persistence.Core.Repository.IPardakhtCheckShRepository IPardakhtCheckSh { get; set; }
        public override JallaLio.Persistence.Core.Repository.IPardakhtCheckMRepository IPardakhtCheckM { get; set; }
        public override IReceptionRepository IReception { get; set; }
        public override IReceptionCheckRepository IReceptionCheckRepository { get; set; }
        public override IReceptionHavaleRepository IReceptionHavale { get; set; }
        public override IViewCheckMRepository IViewCheckMRepository { get; set; }
        public override IViewCheckShRepository IViewCheckShRepository { get; set; }
        public override ITolidFormulaRepository TolidFormula { get; set; }
        public override ITolidRepository Tolid { get; set; }


        /// <summary>
        /// Forwards both arguments to BaseAggregator and does nothing else.
        /// </summary>
        public PersistenceAggregatorAccountingVersion6(string connectionString, WebContextHolder context) : base(connectionString, context)
        {

        }
        public override void SetAggregator(List<IDatabaseManager> DbContexts)
        {
            // A null or empty connection string ends setup before the context lookup, so no
            // repository property is assigned.
            if (string.IsNullOrEmpty(ConnectionString))
            {
                throw new NullReferenceException("SqlConnectionSting is null or empty!!");
            }

            try
            {
                // SingleOrDefault throws when more than one manager has the Accounting config and
                // returns null when none does. The cast throws if the match is not a
                // ContextHolder. Any of these exceptions is logged and rethrown below.
                ContextHolder Context_Of_Accounting = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Accounting);
                base.SetAggregator(DbContexts);

                // This is the same view-based GardeshTafsil repository the version 5 aggregator
                // uses; the Baje aggregator uses a table-based one instead.
                IGardeshTafil = new GardeshTafsil_ViewPersistenceRepository(Context_Of_Accounting);
                ISanad = new SanadPersistanceRepository(Context_Of_Accounting);

                ISanadDet = new SanadDetPersistenceRepository(Context_Of_Accounting);
                IOrder = new OrderPersistenceRepository(Context_Of_Accounting);
                IOrderDetail = new OrderDetPersistenceRepository(Context_Of_Accounting);
                // These two keep the Version5 classes, although the order and order detail
                // repositories just above do not.
                IABAD = new OrderAbadDetVersion5PersistenceRepository(Context_Of_Accounting);
                IOrderAbad = new OrderAbadVersion5PersistenceRepository(Context_Of_Accounting);


                IPardakht = new PardakhtPersistenceRepository(Context_Of_Accounting);
                IPardakhtCheckM = new PardakhtCheckMPersistanceRepository(Context_Of_Accounting);
                IPardakhtCheckSh = new PardakhtCheckShAccountingPersistanceRepository(Context_Of_Accounting);
                // This must be assigned before the next line, because
                // ReceptionPersistenceRepository is handed the current value of
                // IReceptionCheckRepository. Swapping the two lines would pass whatever the
                // property held before.
                IReceptionCheckRepository = new ReceptionCheckAccountingPersistenceRepository(Context_Of_Accounting);
                IReception = new ReceptionPersistenceRepository(Context_Of_Accounting, IReceptionCheckRepository);
                IReceptionHavale = new ReceptionHavalePersistenceRepository(Context_Of_Accounting);

                // The check view repositories also stay on the Version5 classes in this
                // aggregator.
                IViewCheckMRepository = new ViewCheckMVersion5PersistenceRepository(Context_Of_Accounting);
                IViewCheckShRepository = new ViewCheckShVersion5PersistenceRepository(Context_Of_Accounting);

                Tolid = new TolidPersistenceRepository(Context_Of_Accounting);
                TolidFormula = new TolidFormulaPersistenceRepository(Context_Of_Accounting);


            }

            catch (Exception ex)
            {
                // Logs with an empty message template, then rethrows with a bare throw so callers
                // see the original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
