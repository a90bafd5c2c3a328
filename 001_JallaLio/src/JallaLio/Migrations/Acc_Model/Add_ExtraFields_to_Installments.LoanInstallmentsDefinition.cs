/*
 * Schema migration that adds two nullable free-text columns to the Loan_InstallmentsDefinition
 * table in Up and removes them again in Down, so the two methods mirror each other.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250621124005_Add_ExtraFields_to_Installments")]
    public partial class Add_ExtraFields_to_Installments : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so rows already in the table get NULL here and the column
            // can be added without rewriting them.
            migrationBuilder.AddColumn<string>(
                name: "InstallmentRangingFrom",
                table: "Loan_InstallmentsDefinition",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "OldAccountUID",
                table: "Loan_InstallmentsDefinition",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values written to it since Up ran.
            migrationBuilder.DropColumn(
                name: "InstallmentRangingFrom",
                table: "Loan_InstallmentsDefinition");

            // Down drops the same two columns Up added, leaving the table as it was before.
            migrationBuilder.DropColumn(
                name: "OldAccountUID",
                table: "Loan_InstallmentsDefinition");
        }
    }
}
