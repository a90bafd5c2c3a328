/*
 * Adds three non-nullable decimal columns in the Dbo schema: PricePerNight on Hotel_Room, and
 * Penalty and PricePerNight on Hotel_ReciptDetal. Down removes the same three columns.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230429105648_Unkown_Changes")]
    public partial class Unkown_Changes : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The 0 default fills rows that already exist, since a non-nullable column cannot be
            // added to a populated table without a value. The decimal(18, 3) type keeps three
            // fractional digits and up to fifteen integer digits, for example 123.456.
            migrationBuilder.AddColumn<decimal>(
                name: "PricePerNight",
                table: "Hotel_Room",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");

            migrationBuilder.AddColumn<decimal>(
                name: "Penalty",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");

            migrationBuilder.AddColumn<decimal>(
                name: "PricePerNight",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards their stored values, so rolling back and then
            // reapplying leaves every row at 0.
            migrationBuilder.DropColumn(
                name: "PricePerNight",
                table: "Hotel_Room",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Penalty",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PricePerNight",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");
        }
    }
}
