/*
 * Exposes TolidFormulaMavad rows on the context as the TolidFormulaMavads set, with no
 * relationships configured here.
 */
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using JallaLio.Model;

namespace   JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.Tolid.TolidFormulaMavad> TolidFormulaMavads { get; set; }       
    }
}
