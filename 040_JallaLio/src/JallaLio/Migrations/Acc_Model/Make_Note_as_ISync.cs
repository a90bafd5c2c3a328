/*
 * Adds six columns to the Dbo.Acc_Note table as an Entity Framework Core migration tied to
 * Acc_ModelContext, and removes them again on rollback. Up adds nullable date and text columns
 * plus two non-nullable numeric columns defaulting to zero. Down drops the same six names, so both
 * lists must stay in step.
 */
#nullable disable
using System;
using JallaLio.Model;
using JallaLio.Model.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230704080115_Make_Note_as_ISync")]
    public partial class Make_Note_as_ISync : Migration
    {
        /// <summary>
        /// Applied by the migrations runner. Rows already in Acc_Note get NULL in the nullable
        /// columns and the given default in the others.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only this column pins its SQL type; the other columns take the provider's default
            // mapping for their CLR type.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Note",
                type: "datetime",
                nullable: true);

            // A non-nullable column added to a populated table needs a default, so every existing
            // row receives 0 here.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Note",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Note",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Note",
                nullable: true);

            // The column name must stay spelled exactly as written, because Down drops it by this
            // same string.
            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Note",
                nullable: true);

            // The (short) cast keeps the default value's type equal to the column's CLR type
            // short.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Note",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Reverses Up. Dropping these columns discards whatever data they held.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Note");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Note");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Note");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Note");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Note");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Note");
        }
    }
}
