/*
 * Adds the Vam set, so Vam rows can be queried and saved through this context.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<Vam> Vam { get; set; }
    }

}
