/*
 * EF Core migration that adds a nullable BankRealAccount column to the Acc_ReceptionHavale and
 * Acc_PardakhtBank tables in the Dbo schema, and drops both on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230104062034_FixColumns")]
    public partial class FixColumns : Migration
    {
        /// <summary>
        /// Nullable columns let existing rows keep null rather than needing a default value.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // decimal(18, 3) stores up to 15 digits before the point and 3 after it.
            migrationBuilder.AddColumn<decimal>(
                name: "BankRealAccount",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                type: "decimal(18, 3)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "BankRealAccount",
                schema: "Dbo",
                table: "Acc_PardakhtBank",
                type: "decimal(18, 3)",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up; dropping the columns discards any values stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "BankRealAccount",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "BankRealAccount",
                schema: "Dbo",
                table: "Acc_PardakhtBank");
        }
    }
}
