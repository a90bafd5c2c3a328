/*
 * An Entity Framework Core migration that adds a required boolean IsEnteghali column to the
 * Acc_ViewCheckSh and Acc_ViewCheckM tables in the Dbo schema, and drops both columns again when
 * rolled back.
 */
#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220608044941_Add_IsEnteghali_to_ViewCheque")]
    public partial class Add_IsEnteghali_to_ViewCheque : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of false gives every existing row a value
            // and lets the column be added to tables that already hold data.
            migrationBuilder.AddColumn<bool>(
                name: "IsEnteghali",
                table: "Acc_ViewCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsEnteghali",
                table: "Acc_ViewCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards whatever values they held, so rolling back loses that
            // data.
            migrationBuilder.DropColumn(
                name: "IsEnteghali",
                table: "Acc_ViewCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsEnteghali",
                table: "Acc_ViewCheckM",
                schema: "Dbo");
        }
    }
}
