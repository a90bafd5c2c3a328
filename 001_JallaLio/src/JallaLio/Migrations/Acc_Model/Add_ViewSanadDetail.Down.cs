/*
 * Undoes the Add_ViewSanadDetail migration by dropping the Acc_ViewSanadDetail table from the Dbo
 * schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_ViewSanadDetail : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The schema is given explicitly because, without it, DropTable targets the model's
            // default schema.
            migrationBuilder.DropTable(
                name: "Acc_ViewSanadDetail",
                schema: "Dbo");
        }
    }
}
