/*
 * Adds a non-nullable boolean SayadiRegistered column to three cheque tables in the Dbo schema of
 * the Acc_ModelContext database, and drops them again on rollback, with Up and Down covering the
 * same three tables.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20221113072743_Add_SayadiRegistered_to_Cheque")]
    public partial class Add_SayadiRegistered_to_Cheque : Migration
    {
        /// <summary>
        /// Runs when the database is updated past this migration, adding the column to each table
        /// in turn.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value: each one is filled with
            // false.
            migrationBuilder.AddColumn<bool>(
                name: "SayadiRegistered",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "SayadiRegistered",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "SayadiRegistered",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }
        /// <summary>
        /// Reverting drops each column, so any flag values stored in them are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

        }
    }
}
