/*
 * Configures the Entity Framework Core model for word-index tables, fare order credits and
 * stock-count (AnbarGardani) records, and exposes their DbSets on the partial context. Each method
 * applies fluent configuration to the ModelBuilder it is given, so it only has effect while the
 * model is being built. The index method gives every index entity the same composite key, and the
 * other two set up one-to-many relationships from the principal side with OnDeleteNoAction. Each
 * method logs any exception through WebErrorLog and swallows it, so a failure ends that method's
 * remaining steps without reaching the caller.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq.Expressions;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Indexes;
using PacketParser;
using PacketParser.Entities;


namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {

        /// <summary>
        /// Every index entity gets the composite key (WordId, EntityGuid), so each row links one
        /// word to one entity. A word may point at many entities and an entity at many words, but a
        /// given pair can be stored only once. Products get one table per field (name, code,
        /// description, name and code, T1 to T8) plus an all-fields table, while customers get only
        /// the all-fields table.
        /// </summary>
        public void OnModelCreatingIndex(ModelBuilder modelBuilder)
        {

            try
            {

                var indexIxCustomerAllFields = modelBuilder.Entity<IxCustomerAllFields>();
                indexIxCustomerAllFields.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductAllFields = modelBuilder.Entity<IxProductAllFields>();
                indexIxProductAllFields.HasKey(k => new { k.WordId, k.EntityGuid });

               

                var indexIxProductCodeField = modelBuilder.Entity<IxProductCodeField>();
                indexIxProductCodeField.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductDescField = modelBuilder.Entity<IxProductDescField>();
                indexIxProductDescField.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductNameAndCodeField = modelBuilder.Entity<IxProductNameAndCodeField>();
                indexIxProductNameAndCodeField.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductNameField = modelBuilder.Entity<IxProductNameField>();
                indexIxProductNameField.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT1Field = modelBuilder.Entity<IxProductT1Field>();
                indexIxProductT1Field.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT2Field = modelBuilder.Entity<IxProductT2Field>();
                indexIxProductT2Field.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT3Field = modelBuilder.Entity<IxProductT3Field>();
                indexIxProductT3Field.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT4Field = modelBuilder.Entity<IxProductT4Field>();
                indexIxProductT4Field.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT5Field = modelBuilder.Entity<IxProductT5Field>();
                indexIxProductT5Field.HasKey(k => new { k.WordId, k.EntityGuid });


                var indexIxProductT6Field = modelBuilder.Entity<IxProductT6Field>();
                indexIxProductT6Field.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT7Field = modelBuilder.Entity<IxProductT7Field>();
                indexIxProductT7Field.HasKey(k => new { k.WordId, k.EntityGuid });

                var indexIxProductT8Field = modelBuilder.Entity<IxProductT8Field>();
                indexIxProductT8Field.HasKey(k => new { k.WordId, k.EntityGuid });
            }
            catch (Exception ex)
            {
                // The exception is only logged. If, for example, the T3 key configuration threw,
                // T4 to T8 would be left without keys and model building would carry on.
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        #region FareTashilatOrderCredit


        public virtual DbSet<FareOrderCredit> FareOrderCredits { get; set; }

        /// <summary>
        /// One Tafsil has many FareOrderCredits, and so does one Moein; each credit points back
        /// through TafsilGuid and MoeinGuid respectively.
        /// </summary>
        public void OnModelCreatingFareOrderCredit(ModelBuilder modelBuilder)
        {
            try
            {

              

                modelBuilder.Entity<Tafsil>()
                                 .HasMany(x => x.FareOrderCredits)
                                 .WithOne(x => x.Tafsil)
                                 .HasForeignKey(x => x.TafsilGuid)
                                 .OnDeleteNoAction()
                ;

                // If this call throws, the Tafsil relationship above stays configured and only
                // this one is lost.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.FareOrderCredits)
                    .WithOne(x=>x.Moein)
                    .HasForeignKey(x=>x.MoeinGuid)
                    .OnDeleteNoAction()
                ;

             
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion


        #region AnbarGardaniDetail


        public virtual DbSet<PrdAnbarGardaniDet> PrdAnbarGardaniDet { get; set; }

        /// <summary>
        /// Details belong to a PrdAnbarGardani master through MasterGuid. Depot and Product each
        /// own an AnbarGardani collection whose items refer to them by DptGuid and PrdGuid.
        /// </summary>
        public void OnModelCreatingAnbarGardaniDetail(ModelBuilder modelBuilder)
        {
            try
            {



                modelBuilder.Entity<PrdAnbarGardani>()
                                 .HasMany(x => x.Details)
                                 .WithOne(x => x.Master)
                                 .HasForeignKey(x => x.MasterGuid)
                                 .OnDeleteNoAction()
                ;


                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.AnbarGardani)
                    .WithOne(x => x.Depot)
                    .HasForeignKey(x => x.DptGuid)
                    .OnDeleteNoAction()
                ;
                modelBuilder.Entity<Product>()
                    .HasMany(x => x.AnbarGardani)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.PrdGuid)
                    .OnDeleteNoAction()
                ;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
        /// <summary>
        /// This is the set for master rows whose Details relationship is configured in
        /// OnModelCreatingAnbarGardaniDetail.
        /// </summary>
        public virtual DbSet<PrdAnbarGardani> PrdAnbarGardani { get; set; }

    }
}
