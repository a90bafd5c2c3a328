/*
 * Adds a non-nullable boolean SayadiRegistered column to the Acc_ViewCheckSh and Acc_ViewCheckM
 * tables in schema Dbo when applied, and drops both columns when reverted, so Up and Down mirror
 * each other.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221212075856_Add_SayadiRegistered_to_ViewCheque")]
    public partial class Add_SayadiRegistered_to_ViewCheque : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows take the default of false when it is
            // added.
            migrationBuilder.AddColumn<bool>(
                defaultValue: false,
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false);

            migrationBuilder.AddColumn<bool>(
                defaultValue: false,
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards their stored values, and reapplying Up brings them
            // back only as false.
            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckM");
        }
    }
}
