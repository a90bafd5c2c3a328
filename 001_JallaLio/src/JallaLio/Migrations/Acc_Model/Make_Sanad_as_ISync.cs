/*
 * Adds six nullable or defaulted columns to the Acc_Sanad table in the Dbo schema, and removes
 * them again on rollback. Up and Down touch the same six columns, so applying and then reverting
 * leaves the table's column set as it was.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220625092730_Make_Sanad_as_ISync")]
    public partial class Make_Sanad_as_ISync : Migration
    {
        /// <summary>
        /// Each call adds one column independently, so the order of the calls does not matter.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only this column sets an explicit store type; the others take the provider's default
            // mapping for their CLR type.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                table: "Acc_Sanad",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            // Rows that already exist get 0 here, because a non-nullable column added to a
            // populated table needs a default value.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: true);

            // Like DeliveryId, existing rows start with ServerStatus 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Dropping these columns discards any values stored in them, so a later Up brings back
        /// nulls and zeros rather than the old data.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_Sanad",
                schema: "Dbo");
        }
    }
}
