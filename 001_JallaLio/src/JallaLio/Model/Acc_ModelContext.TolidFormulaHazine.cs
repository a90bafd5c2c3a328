/*
 * Exposes TolidFormulaHazine rows and links each one to its TolidFormula through MasterGuid, to a
 * Tafsil through TafsilGuid and to a Moein through MoeinGuid. Every parent reaches its rows
 * through a collection named TolidFormulaHaizne.
 */
using System;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using JallaLio.Model;

namespace   JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.Tolid.TolidFormulaHazine> TolidFormulaHazines { get; set; }
       
        public void OnModelCreatingTolidFormulaHazine(ModelBuilder modelBuilder)
        {
            try
            {
                // The parent-side collection is spelled TolidFormulaHaizne here and on Tafsil and
                // Moein, so renaming it means changing all three lambdas.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Tolid.TolidFormula>()
                .HasMany(x => x.TolidFormulaHaizne)
                   .WithOne(x => x.Master)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                .HasMany(x => x.TolidFormulaHaizne)
                   .WithOne(x => x.Tafsil)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
                .HasMany(x => x.TolidFormulaHaizne)
                   .WithOne(x => x.Moein)
                .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
    }
}
