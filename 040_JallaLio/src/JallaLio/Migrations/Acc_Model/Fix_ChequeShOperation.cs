/*
 * Swaps the int Operation column on Dbo.Acc_ChequeShOperation for two short columns, a required
 * NewState and a nullable OldState, and Down swaps them back. Neither direction moves data, so
 * stored values are lost each way.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220517084716_Fix_ChequeShOperation")]
    public partial class Fix_ChequeShOperation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Operation's values are discarded here; nothing copies them into the new columns.
            migrationBuilder.DropColumn(
                name: "Operation",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            // The column is non-nullable, so existing rows need the default 0.
            migrationBuilder.AddColumn<short>(
                name: "NewState",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            // The column is nullable, so existing rows get null without a default.
            migrationBuilder.AddColumn<short>(
                name: "OldState",
                table: "Acc_ChequeShOperation",
                nullable: true,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "NewState",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OldState",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            // Every existing row comes back with Operation 0, not its earlier value.
            migrationBuilder.AddColumn<int>(
                name: "Operation",
                table: "Acc_ChequeShOperation",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "Dbo");
        }
    }
}
