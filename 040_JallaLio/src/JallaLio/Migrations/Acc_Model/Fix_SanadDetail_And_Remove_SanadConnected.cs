/*
 * An Entity Framework Core migration for Acc_ModelContext that reshapes the Dbo schema by dropping
 * Acc_ConnectedSanad_Det, removing two columns from Acc_SanadDet and adding Serial there.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210620101846_Fix_SanadDetail_And_Remove_SanadConnected")]
    public partial class Fix_SanadDetail_And_Remove_SanadConnected : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards all its rows.
            migrationBuilder.DropTable(
                name: "Acc_ConnectedSanad_Det",
                schema: "Dbo");

            // Removing MasterSanad and MasterType deletes the values stored in them.
            migrationBuilder.DropColumn(
                name: "MasterSanad",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterType",
                table: "Acc_SanadDet",
                schema: "Dbo");

            // Nullable, so existing rows can take null without needing a default value.
            migrationBuilder.AddColumn<string>(
                name: "Serial",
                table: "Acc_SanadDet",
                schema: "Dbo",
                nullable: true);
        }
    }
}
