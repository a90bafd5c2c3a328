/*
 * An Entity Framework Core migration that adds six columns to the Acc_VisitorArea table in the Dbo
 * schema and removes them on rollback. Up adds a nullable datetime, two non-nullable numeric
 * columns and three nullable string columns. Down drops the same six by name. The Migration
 * attribute's id sets this migration's place in the order applied for Acc_ModelContext.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127103715_Make_VisitorArea_as_Sync")]
    public partial class Make_VisitorArea_as_Sync : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows that already exist get NULL and need no default; its
            // type is pinned to datetime rather than left to the provider.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                type: "datetime",
                nullable: true);

            // Non-nullable columns must be filled for existing rows, so each current row gets 0
            // here.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            // Like DeliveryId, existing rows get 0, cast to short to match the column type.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Rollback must drop exactly the columns Up added to bring back the prior schema, so both
        /// lists must change together; any data held in these columns is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_VisitorArea");
        }
    }
}
