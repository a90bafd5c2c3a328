/*
 * Reshapes three tables in the Dbo schema for Acc_ModelContext through Entity Framework Core's
 * migration builder. Up removes the DateSarresid and ST columns from Acc_ViewCheckSh. It then adds
 * the same six delivery and status columns to both Acc_ViewCheckSh and Acc_ViewCheckM, and lets
 * A2re_ReceptionDate in Acc_ReceptionCheck hold nulls. Down reverses each step, so running Up then
 * Down restores the column layout but not the data that was in dropped columns.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210718102723_Make_ReceptionDateA2re_Nullable")]
    public partial class Make_ReceptionDateA2re_Nullable : Migration
    {
        /// <summary>
        /// Applies the schema change, in three phases: drop two columns, add twelve, then relax one
        /// column's nullability.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping these two columns discards whatever they held; Down re-adds them but cannot
            // bring the values back.
            migrationBuilder.DropColumn(
                name: "DateSarresid",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "ST",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            // Nullable, so existing rows simply get null here and no default is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                type: "datetime",
                nullable: true);

            // The column is non-nullable, so the default of 0 is what every existing row receives
            // when it is added; without a default, adding it to a table that already has rows
            // would fail.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false,
                defaultValue: 0);

            // No store type is given, so the provider's default mapping for string applies, unlike
            // Down, which names nvarchar(max) for the columns it restores.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: true);

            // As with DeliveryId, the default fills existing rows; the cast keeps it a short,
            // matching the generic type argument.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false,
                defaultValue: (short)0);

            // Acc_ViewCheckM gets the same six columns with the same types, nullability and
            // defaults as Acc_ViewCheckSh, and Down drops both sets alike.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: false,
                defaultValue: (short)0);

            // Only nullability changes; oldClrType and oldType record the column's prior shape for
            // the builder to generate the alter from.
            migrationBuilder.AlterColumn<DateTime>(
                name: "A2re_ReceptionDate",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                type: "datetime",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime");
        }

        /// <summary>
        /// Reverts the migration: drops the twelve columns Up added, re-creates the two it removed,
        /// then makes A2re_ReceptionDate non-nullable again.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values written to the added delivery and status columns after Up ran are lost
            // here.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            // The restored columns come back as nullable nvarchar(max), so every existing row gets
            // null rather than its old value.
            migrationBuilder.AddColumn<string>(
                name: "DateSarresid",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ST",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                type: "nvarchar(max)",
                nullable: true);

            // Setting nullable back to false with no default requires every row to already hold a
            // date; a null stored after Up ran would make this step fail.
            migrationBuilder.AlterColumn<DateTime>(
                name: "A2re_ReceptionDate",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                type: "datetime",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime",
                oldNullable: true);
        }
    }
}
