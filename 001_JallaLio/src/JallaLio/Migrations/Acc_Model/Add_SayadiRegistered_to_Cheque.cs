/*
 * Adds a required boolean SayadiRegistered column to three cheque tables in the Dbo schema through
 * the Acc_ModelContext migration history, and removes it again on rollback. Down drops exactly the
 * columns Up adds, so the two methods must be edited together.
 */
#region Using directives

using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#endregion

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221113072743_Add_SayadiRegistered_to_Cheque")]
    public partial class Add_SayadiRegistered_to_Cheque : Migration
    {
        #region Protected methods

        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // The false default lets a NOT NULL column be added to tables that already hold rows,
            // so every existing row reads false after the upgrade.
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

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored flag, and re-running Up resets them all to
            // false.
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
        #endregion Protected methods
    }
}
