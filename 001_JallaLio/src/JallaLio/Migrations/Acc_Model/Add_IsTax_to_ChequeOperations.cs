/*
 * Schema migration for the accounting context that adds a required boolean IsTax column to three
 * Dbo tables and drops the same three columns on rollback. Reverting after values have been set
 * discards them, because Down removes the columns outright.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// AddIsTaxToChequeOperations
    /// </summary>
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221018150853_Add_IsTax_to_ChequeOperations")]
    public partial class Add_IsTax_to_ChequeOperations : Migration
    {
        /// <summary>
        /// Up
        /// </summary>
        /// <param name="migrationBuilder"></param>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, the false default is what fills it on rows that
            // already exist when Up runs.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
            // The two cheque operation tables receive the identical column and default, so every
            // existing row in all three tables starts as false.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_ChequeShOperation",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Down
        /// </summary>
        /// <param name="migrationBuilder"></param>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");
            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");
            // Reapplying Up after this rollback refills the column with false on every row rather
            // than restoring earlier values.
            migrationBuilder.DropColumn(
                name: "IsTax",
                 table: "Acc_ChequeMOperation",
                schema: "Dbo");
        }
    }
}
