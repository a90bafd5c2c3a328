/*
 * Schema migration that drops the GardeshHesab columns from two Dbo tables and adds an
 * Acc_AccountBallance table keyed by account, with Down restoring the previous layout.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230416112136_Add_AccountBallance")]
    public partial class Add_AccountBallance : Migration
    {
        /// <summary>
        /// The columns are dropped before the table is created, and nothing copies their values
        /// anywhere, so that data is lost.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
               name: "GardeshHesab",
               table: "Acc_Tafsil",
               schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GardeshHesab",
                table: "Acc_Accounts",
                schema: "Dbo");

            // Tafsil is the only nullable column, so every insert must supply both Guid ids.
            migrationBuilder.CreateTable(
    name: "Acc_AccountBallance",
    columns: table => new
    {
        AccountBallanceId = table.Column<Guid>(nullable: false),
        AccountId = table.Column<Guid>(nullable: false),
        Tafsil = table.Column<byte[]>(nullable: true),
    },
    schema: "Dbo");

        }

        /// <summary>
        /// Down reverses Up in reverse order, removing the table first and then re-adding the
        /// columns.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {

            migrationBuilder.DropTable(
                name: "Acc_AccountBallance",
                schema: "Dbo");


            // The columns are re-added as nullable so existing rows need no default, and they come
            // back empty.
            migrationBuilder.AddColumn<byte[]>(
                name: "GardeshHesab",
                table: "Acc_Tafsil",
                type: "varbinary(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<byte[]>(
                name: "GardeshHesab",
                table: "Acc_Accounts",
                type: "varbinary(max)",
                schema: "Dbo",
                nullable: true);

        }
    }
}
