/*
 * Entity Framework Core migration whose Down step, run when reverting, removes the
 * Acc_ProductPriceRelation table and its data.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_ProductPriceRelation : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The schema must be given with the name, or EF Core targets the default schema
            // instead of Dbo.
            migrationBuilder.DropTable(
                name: "Acc_ProductPriceRelation",
                schema: "Dbo");
        }
    }
}
