/*
 * Builds the accounting repositories for the version 5 schema. SetAggregator picks the accounting
 * context out of the supplied database managers and lets BaseAggregator run its own setup. It then
 * gives each overridden repository property a new instance bound to that one context. Apart from
 * GardeshTafsil, every repository is a Version5 class. The constructor assigns none of them, so
 * SetAggregator must run before any repository property is read.
 */
using JallaLio.Persistence.Repositories.Version5Repositories;
using JallaLio.Persistence.Repositories.Version5Repositories.Check;
using JallaLio.Persistence.Repositories.Version5Repositories.Order;
using JallaLio.Persistence.Repositories.Version5Repositories.Pardakht;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using JallaLio.Persistence.Repositories.Version5Repositories.Tolid;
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
  public  class PersistenceAggregatorAccountingVersion5 : BaseAggregator
    {
        /// <summary>
        /// These overrides are plain auto-properties with no initializer; SetAggregator fills them,
        /// and each later call replaces them with fresh instances.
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
        /// Passes both arguments to BaseAggregator; no repository is created here.
        /// </summary>
        public PersistenceAggregatorAccountingVersion5(string connectionString, WebContextHolder context) : base(connectionString, context)
        {

        }
        public override void SetAggregator(List<IDatabaseManager> DbContexts)
        {
            // A null or empty connection string stops setup before the context lookup, so no
            // repository property is assigned.
            if (string.IsNullOrEmpty(ConnectionString))
            {
                throw new NullReferenceException("SqlConnectionSting is null or empty!!");
            }

            try
            {
                // SingleOrDefault throws if more than one manager has the Accounting config and
                // yields null if none does. The cast throws if the match is not a ContextHolder.
                // Either exception reaches the catch below.
                ContextHolder Context_Of_Accounting = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Accounting);
                // The base call runs before any repository is created, so if it throws, every
                // repository property keeps its earlier value.
                base.SetAggregator(DbContexts);

                // This is the only repository here that is not a Version5 class. The version 6
                // accounting aggregator uses the same view-based one.
                IGardeshTafil = new GardeshTafsil_ViewPersistenceRepository(Context_Of_Accounting);
                ISanad = new SanadV5PersistenceRepository(Context_Of_Accounting);

                ISanadDet = new SanadDetailV5PersistenceRepository(Context_Of_Accounting);
                IOrder = new OrderVersion5PersistenceRepository(Context_Of_Accounting);
                IOrderDetail = new OrderDetailVersion5PersistenceRepository(Context_Of_Accounting);
                IABAD = new OrderAbadDetVersion5PersistenceRepository(Context_Of_Accounting);
                IOrderAbad = new OrderAbadVersion5PersistenceRepository(Context_Of_Accounting);


                // Each payment, check and reception repository takes only the context. Their order
                // of creation therefore does not matter, unlike in the version 6 aggregators,
                // where reception receives the check repository.
                IPardakht = new PardakhtVersion5PersistenceRepository(Context_Of_Accounting);
                IPardakhtCheckM = new PardakhtCheckMVersion5PersistenceRepository(Context_Of_Accounting);
                IPardakhtCheckSh = new PardakhtCheckShVersion5PersistenceRepository(Context_Of_Accounting);
                IReception = new ReceptionVersion5PersistenceRepository(Context_Of_Accounting);
                IReceptionCheckRepository = new ReceptionCheckVersion5PersistenceRepository(Context_Of_Accounting);
                IReceptionHavale = new ReceptionHavaleVersion5PersistenceRepository(Context_Of_Accounting);

                IViewCheckMRepository = new ViewCheckMVersion5PersistenceRepository(Context_Of_Accounting);
                IViewCheckShRepository = new ViewCheckShVersion5PersistenceRepository(Context_Of_Accounting);

                Tolid = new TolidVersion5PersistenceRepository(Context_Of_Accounting);
                TolidFormula = new TolidFormulaVersion5PersistenceRepository(Context_Of_Accounting);


            }

            catch (Exception ex)
            {
                // Logs with an empty message template, then rethrows with a bare throw, which
                // keeps the original stack trace for the caller.
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
