/*
 * Schema migration that reshapes the gift tables in the Dbo schema. Up removes the Titel and
 * TypeClass columns from Acc_Gift and adds nullable string columns: Title and DetailList on
 * Acc_Gift, and GiftDetailList on Acc_OrderDetail. Down reverses each of these steps.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model {
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250719060659_Improve_Gift")]
    public partial class Improve_Gift : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping Titel deletes its values. Title is added below as a new column rather than
            // a rename, so it starts out null in every existing row.
            migrationBuilder.DropColumn(
                name: "Titel",
                table: "Acc_Gift",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TypeClass",
                table: "Acc_Gift",
                schema: "Dbo");

            // No column type is given here, so the provider's default string mapping decides it.
            migrationBuilder.AddColumn<string>(
                name: "GiftDetailList",
                table: "Acc_OrderDetail",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "DetailList",
                table: "Acc_Gift",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "Title",
                table: "Acc_Gift",
                nullable: true,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first drops the three columns that Up added, taking any data they hold with
            // them.
            migrationBuilder.DropColumn(
                name: "GiftDetailList",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DetailList",
                table: "Acc_Gift",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Title",
                table: "Acc_Gift",
                schema: "Dbo");

            // The columns come back as empty nullable nvarchar(max) columns; values removed by Up
            // are not restored.
            migrationBuilder.AddColumn<string>(
                name: "Titel",
                table: "Acc_Gift",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "TypeClass",
                table: "Acc_Gift",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dbo");
        }
    }
}
