/*
 * Builds the repository set for the Baje version 6 database. As in the accounting aggregators,
 * SetAggregator takes the accounting context from the managers, runs BaseAggregator's setup, and
 * assigns a new repository to each overridden property, all sharing that context. It differs by
 * using a table-backed GardeshTafsil repository, Baje-specific payment-check and reception-check
 * repositories, and non-Version5 abad and check view repositories. Unlike the other two
 * aggregators, it does not test ConnectionString before setup.
 */
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Accounting.Details;
using JallaLio.Persistence.Repositories.Accounting.Khazane;
using JallaLio.Persistence.Repositories.Accounting.Tolid;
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
  public  class PersistenceAggregatorBajeVersion6 : BaseAggregator
    {
        /// <summary>
        /// Auto-property overrides with no initializer, filled and replaced by SetAggregator.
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
        /// Forwards both arguments to BaseAggregator; no repository is created here.
        /// </summary>
        public PersistenceAggregatorBajeVersion6(string connectionString, WebContextHolder context) : base(connectionString, context)
        {


        }
        public override void SetAggregator(List<IDatabaseManager> DbContexts)
        {
            // No connection string guard precedes the lookup here, so setup goes ahead whatever
            // ConnectionString holds.
            try
            {
                // SingleOrDefault throws if several managers carry the Accounting config and gives
                // null if none does. The cast throws for a match that is not a ContextHolder. Both
                // failures reach the catch below.
                ContextHolder Context_Of_Accounting = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Accounting);
                // The base call runs before any repository is created, so a failure in it leaves
                // every repository property as it was.
                base.SetAggregator(DbContexts);

                // This is the table-backed GardeshTafsil repository, where both accounting
                // aggregators use the view-based one.
                IGardeshTafil = new GardeshTafsil_TablePersistanceRepository(Context_Of_Accounting);
                ISanad = new SanadPersistanceRepository(Context_Of_Accounting);

                ISanadDet = new SanadDetPersistenceRepository(Context_Of_Accounting);
                IOrder = new OrderPersistenceRepository(Context_Of_Accounting);
                IOrderDetail = new OrderDetPersistenceRepository(Context_Of_Accounting);
                // Here the abad detail and order abad repositories use the non-Version5 classes.
                IABAD = new AbadDetPersistanceRepository(Context_Of_Accounting);
                IOrderAbad = new OrderAbadPersistanceRepository(Context_Of_Accounting);


                IPardakht = new PardakhtPersistenceRepository(Context_Of_Accounting);
                IPardakhtCheckM = new PardakhtCheckMPersistanceRepository(Context_Of_Accounting);
                // The Baje-specific payment check class takes the place of the accounting one used
                // by the version 6 accounting aggregator.
                IPardakhtCheckSh = new  PardakhtCheckShBajePersistanceRepository(Context_Of_Accounting);
                // This must be assigned before IReception, whose constructor receives the current
                // value of this property. Reordering the two lines would hand reception the
                // previous value.
                IReceptionCheckRepository = new ReceptionCheckBajePersistenceRepository(Context_Of_Accounting);
                IReception = new ReceptionPersistenceRepository(Context_Of_Accounting, IReceptionCheckRepository);
                IReceptionHavale = new ReceptionHavalePersistenceRepository(Context_Of_Accounting);


                // These are the non-Version5 check view repositories, unlike in both accounting
                // aggregators.
                IViewCheckMRepository = new ViewCheckMPersistenceRepository(Context_Of_Accounting);
                IViewCheckShRepository = new ViewCheckShPersistenceRepository(Context_Of_Accounting);

                Tolid = new TolidPersistenceRepository(Context_Of_Accounting);

                TolidFormula = new TolidFormulaPersistenceRepository(Context_Of_Accounting);


            }

            catch (Exception ex)
            {
                // Logs with an empty message template, then rethrows with a bare throw, keeping
                // the original stack trace for the caller.
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
