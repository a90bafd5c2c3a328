/*
 * An EF Core migration that adds six columns to the Dbo.Acc_AghsatM_Group table in Up and drops
 * those same six in Down, so the two methods undo each other. Up adds two non-nullable numeric
 * columns, which get a default of 0 for existing rows, along with four nullable columns.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240814130938_Make_AghsatGroup_as_ISync")]
    public partial class Make_AghsatGroup_as_ISync : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows simply get NULL here.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                type: "datetime",
                nullable: true);

            // A NOT NULL column added to a table that already has rows needs a value for them, so
            // every existing row receives DeliveryId 0.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: false,
                defaultValue: 0);

            // No column type is given, so the provider's default string mapping applies; the same
            // holds for the next two string columns.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: true);

            // Stored as a short, and existing rows start at ServerStatus 0 through the default, as
            // with DeliveryId.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards whatever data these six columns hold, and the drops must match
            // Up's names and schema exactly or Down fails.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");
        }
    }
}
