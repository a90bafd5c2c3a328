/*
 * EF Core migration for Acc_ModelContext that removes the unique index on
 * Dbo.Acc_Product.IdProduct and restores it as unique on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20241214071712_Remove_IdProduct_UniqueIndex")]
    public partial class Remove_IdProduct_UniqueIndex : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Once this index is gone, it no longer rejects rows that share an IdProduct value.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restoring the unique index fails if rows with duplicate IdProduct values were added
            // after Up ran.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                column: "IdProduct",
                schema: "Dbo",
                unique: true);
        }
    }
}
