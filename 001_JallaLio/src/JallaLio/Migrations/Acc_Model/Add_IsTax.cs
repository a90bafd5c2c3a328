/*
 * Adds a required boolean IsTax column to the Acc_Sanad, Acc_Reception, Acc_Pardakht and Acc_Order
 * tables in the Dbo schema, and Down drops those same four columns again. The attributes bind the
 * migration to Acc_ModelContext and give it the identifier that orders it among the other
 * migrations.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221017060926_Add_IsTax")]
    public partial class Add_IsTax : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of false fills it in on rows that already
            // exist; without a default, adding a NOT NULL column to a non-empty table would fail.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Sanad",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Reception",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Pardakht",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverses Up table by table, and any IsTax values stored since then are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Sanad");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Reception");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Pardakht");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
