/*
 * Swaps the index on Dbo.Acc_ProductAttributeValue: Up replaces the single-column MasterGuid index
 * with a unique index on MasterGuid and Name, and Down restores the original non-unique index.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240415055645_Add_UniqueIndex_on_ProductAttributeValue")]
    public partial class Add_UniqueIndex_on_ProductAttributeValue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeValue_MasterGuid",
                table: "Acc_ProductAttributeValue",
                schema: "Dbo");

            // Creating this index fails if the table already holds two rows with the same
            // MasterGuid and Name, so such duplicates must be removed before Up runs. MasterGuid
            // leads, so lookups by MasterGuid alone can still use it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeValue_MasterGuid_Name",
                table: "Acc_ProductAttributeValue",
                columns: new[] { "MasterGuid", "Name" },
                schema: "Dbo",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up in reverse order, dropping the composite index before recreating the
            // original one.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeValue_MasterGuid_Name",
                table: "Acc_ProductAttributeValue",
                schema: "Dbo");

            // The restored index is not unique, so repeated MasterGuid and Name pairs are accepted
            // again after a rollback.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeValue_MasterGuid",
                table: "Acc_ProductAttributeValue",
                column: "MasterGuid",
                schema: "Dbo");
        }
    }
}
