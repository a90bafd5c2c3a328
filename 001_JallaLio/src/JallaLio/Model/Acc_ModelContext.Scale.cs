/*
 * Registers each scale entity type with the accounting context by declaring one set property per
 * type, so EF Core adds these types to the model and assigns each set when the context is
 * constructed; no mapping rules are added here, so keys, columns and table names follow convention
 * or whatever configuration the entity types carry themselves.
 */
namespace JallaLio.Model
{
    using Microsoft.EntityFrameworkCore;
    using SharedAccEntityFramworkPersistence.Entities.Scale;

    /// <summary>
    /// The Scale_* tables: the scale repositories (SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale)
    /// read and write them through the accounting context's Set&lt;T&gt;(), so each needs a DbSet here.
    /// </summary>
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region Scale
        /// <summary>
        /// By EF Core convention each table takes the name of its set property, so renaming a
        /// property here renames its table unless the entity names one itself; the public setter
        /// lets the context assign the set.
        /// </summary>
        public virtual DbSet<Scale_Command> Scale_Command { get; set; }
        public virtual DbSet<Scale_DateSH_H> Scale_DateSH_H { get; set; }
        public virtual DbSet<Scale_DibalSale> Scale_DibalSale { get; set; }
        public virtual DbSet<Scale_Info> Scale_Info { get; set; }
        public virtual DbSet<Scale_Log> Scale_Log { get; set; }
        public virtual DbSet<Scale_Mem> Scale_Mem { get; set; }
        public virtual DbSet<Scale_Memory> Scale_Memory { get; set; }
        public virtual DbSet<Scale_MemoryHistory> Scale_MemoryHistory { get; set; }
        public virtual DbSet<Scale_Message_ReadSale> Scale_Message_ReadSale { get; set; }
        public virtual DbSet<Scale_Message_WriteMemory> Scale_Message_WriteMemory { get; set; }
        public virtual DbSet<Scale_PRD> Scale_PRD { get; set; }
        public virtual DbSet<Scale_PrdGroup> Scale_PrdGroup { get; set; }
        public virtual DbSet<Scale_PrdVahed> Scale_PrdVahed { get; set; }
        public virtual DbSet<Scale_Product> Scale_Product { get; set; }
        public virtual DbSet<Scale_ReceiptDetail> Scale_ReceiptDetail { get; set; }
        public virtual DbSet<Scale_ReceiptHeader> Scale_ReceiptHeader { get; set; }
        public virtual DbSet<Scale_SaleDetail> Scale_SaleDetail { get; set; }
        public virtual DbSet<Scale_Sales> Scale_Sales { get; set; }
        public virtual DbSet<Scale_ScaleWeight> Scale_ScaleWeight { get; set; }
        public virtual DbSet<Scale_SellDetail> Scale_SellDetail { get; set; }
        public virtual DbSet<Scale_Setting> Scale_Setting { get; set; }
        #endregion Scale
    }
}
