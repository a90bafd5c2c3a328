/*
 * Exposes AIPrompt rows as a queryable set on the shared context; its model-building hook adds no
 * configuration of its own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.AI;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<AIPrompt> AIPrompts { get; set; }

        #region constructor
        public void OnModelCreatingAIPrompt(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {

        }
        #endregion

    }

}
