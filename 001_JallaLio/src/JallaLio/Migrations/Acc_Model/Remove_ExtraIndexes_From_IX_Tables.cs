/*
 * Removes sixteen indexes from word-index tables in the Dbo schema for Acc_ModelContext, and
 * rebuilds them on rollback with the same names and columns. Entity Framework Core runs Up when
 * applying the migration and Down when reverting it. Every index dropped in Up has a matching
 * CreateIndex in Down, so the schema round-trips.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model {
  [DbContext(typeof(Acc_ModelContext))]
  [Migration("20210411101544_Remove_ExtraIndexes_From_IX_Tables")]
  public partial class Remove_ExtraIndexes_From_IX_Tables : Migration {
    /// <summary>
    /// Each call gives the index name, its table and the Dbo schema, and these must match an index
    /// that exists in the database. The drops do not depend on each other, so their order carries
    /// no meaning.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder) {
      migrationBuilder.DropIndex("IX_Acc_IxProductT8Field_EntityGuid", "Acc_IxProductT8Field", "Dbo");
      migrationBuilder.DropIndex("IX_Acc_IxProductT8Field_WordId", "Acc_IxProductT8Field", "Dbo");
      migrationBuilder.DropIndex("IX_Acc_IxProductT7Field_EntityGuid", "Acc_IxProductT7Field", "Dbo");
      migrationBuilder.DropIndex("IX_Acc_IxProductT7Field_WordId", "Acc_IxProductT7Field", "Dbo");
      // From here on, each index has the same name as its own table, unlike the IX_ prefixed names
      // above.
      migrationBuilder.DropIndex("Acc_IxProductT6Field", "Acc_IxProductT6Field", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductT5Field", "Acc_IxProductT5Field", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductT4Field", "Acc_IxProductT4Field", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductT3Field", "Acc_IxProductT3Field", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductT2Field", "Acc_IxProductT2Field", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductT1Field", "Acc_IxProductT1Field", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductNameField", "Acc_IxProductNameField", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductNameAndCodeField", "Acc_IxProductNameAndCodeField", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductDescField", "Acc_IxProductDescField", "Dbo");
      // This index name lacks the Acc_ prefix that its table has. Down recreates it under this
      // exact name.
      migrationBuilder.DropIndex("IxProductCodeField", "Acc_IxProductCodeField", "Dbo");
      migrationBuilder.DropIndex("Acc_IxProductAllFields", "Acc_IxProductAllFields", "Dbo");
      migrationBuilder.DropIndex("Acc_IxCustomerAllFields", "Acc_IxCustomerAllFields", "Dbo");
    }

    /// <summary>
    /// Restores the indexes dropped in Up, one for one, so a rollback leaves each table indexed as
    /// it was before this migration.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder) {
      // The T8 and T7 tables get two separate single-column indexes each, one on EntityGuid and
      // one on WordId.
      migrationBuilder.CreateIndex("IX_Acc_IxProductT8Field_EntityGuid", "Acc_IxProductT8Field", "EntityGuid", "Dbo");
      migrationBuilder.CreateIndex("IX_Acc_IxProductT8Field_WordId", "Acc_IxProductT8Field", "WordId", "Dbo");
      migrationBuilder.CreateIndex("IX_Acc_IxProductT7Field_EntityGuid", "Acc_IxProductT7Field", "EntityGuid", "Dbo");
      migrationBuilder.CreateIndex("IX_Acc_IxProductT7Field_WordId", "Acc_IxProductT7Field", "WordId", "Dbo");
      // The other tables each get one composite index with WordId first. It can seek on WordId
      // alone or on WordId plus EntityGuid, but not on EntityGuid alone.
      migrationBuilder.CreateIndex("Acc_IxProductT6Field", "Acc_IxProductT6Field", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductT5Field", "Acc_IxProductT5Field", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductT4Field", "Acc_IxProductT4Field", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductT3Field", "Acc_IxProductT3Field", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductT2Field", "Acc_IxProductT2Field", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductT1Field", "Acc_IxProductT1Field", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductNameField", "Acc_IxProductNameField", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductNameAndCodeField", "Acc_IxProductNameAndCodeField", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductDescField", "Acc_IxProductDescField", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("IxProductCodeField", "Acc_IxProductCodeField", new[] { "WordId", "EntityGuid" }, "Dbo");
      migrationBuilder.CreateIndex("Acc_IxProductAllFields", "Acc_IxProductAllFields", new[] { "WordId", "EntityGuid" }, "Dbo");
      // The customer table uses the same composite layout as the product tables above.
      migrationBuilder.CreateIndex("Acc_IxCustomerAllFields", "Acc_IxCustomerAllFields", new[] { "WordId", "EntityGuid" }, "Dbo");
    }
  }
}
