/*
 * An Entity Framework Core migration adds a required boolean column KardexAffective to the
 * Dbo.Acc_Kardex table, and Down drops it again to revert the change.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231209073739_Add_KardexAffective_to_Kardex")]
    public partial class Add_KardexAffective_to_Kardex : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills the new non-nullable column for rows already in the
            // table.
            migrationBuilder.AddColumn<bool>(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Kardex",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it, so rolling back and
            // reapplying resets all rows to false.
            migrationBuilder.DropColumn(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Kardex");
        }
    }
}
