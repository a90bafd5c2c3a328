/*
 * EF Core migration for the Acc_ModelContext that adds a nullable integer Type column to
 * Dbo.Acc_Decimal and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20240413063958_Add_Type_to_Decimal")]
    public partial class Add_Type_to_Decimal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows get null and no default value is
            // needed.
            migrationBuilder.AddColumn<int>(
                name: "Type",
                table: "Acc_Decimal",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any Type values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_Decimal",
                schema: "Dbo");
        }
    }
}
