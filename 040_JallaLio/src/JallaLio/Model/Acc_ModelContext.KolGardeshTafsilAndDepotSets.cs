/*
 * Registers the Kol, GardeshTafsil and Depot sets only; their relationships are configured in the
 * Moein and GardeshTafsil methods.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<Kol> Kol { get; set; }
        public virtual DbSet<GardeshTafsil> GardeshTafsil { get; set; }
        public virtual DbSet<Depot> Depot { get; set; }
    }
}
