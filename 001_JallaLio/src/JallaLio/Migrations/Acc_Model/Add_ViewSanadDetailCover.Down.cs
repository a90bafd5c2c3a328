/*
 * Rolls back an Entity Framework Core migration by deleting the table that the migration created.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable
namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_ViewSanadDetailCover : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The first argument is the table name and the second is its schema.
            migrationBuilder.DropTable("Acc_ViewSanadDetailCover", "Dbo");
        }
    }
}
