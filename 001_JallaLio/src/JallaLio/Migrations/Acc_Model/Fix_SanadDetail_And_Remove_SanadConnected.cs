/*
 * EF Core migration that reshapes the Dbo schema: it drops the Acc_ConnectedSanad_Det table,
 * removes two columns from Acc_SanadDet and adds a Serial column there.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210620101846_Fix_SanadDetail_And_Remove_SanadConnected")]
    public partial class Fix_SanadDetail_And_Remove_SanadConnected : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards its rows, and nothing here copies them elsewhere first.
            migrationBuilder.DropTable(
                name: "Acc_ConnectedSanad_Det",
                schema: "Dbo");

            // Values in MasterSanad and MasterType are lost once these columns are dropped.
            migrationBuilder.DropColumn(
                name: "MasterSanad",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterType",
                table: "Acc_SanadDet",
                schema: "Dbo");

            // Nullable, so existing rows get the column without a default and hold null.
            migrationBuilder.AddColumn<string>(
                name: "Serial",
                table: "Acc_SanadDet",
                schema: "Dbo",
                nullable: true);
        }
    }
}
