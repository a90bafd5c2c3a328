/*
 * Reshapes tables in the Dbo schema through Entity Framework Core, tied to Acc_ModelContext by the
 * DbContext attribute and ordered among other migrations by the Migration attribute's id. Up
 * removes two columns from Acc_ViewCheckSh, gives Acc_ViewCheckSh and Acc_ViewCheckM the same six
 * new delivery and status columns, and lets Acc_ReceptionCheck.A2re_ReceptionDate hold null. Down
 * undoes each of these steps so the schema returns to its earlier shape, but it cannot bring back
 * data that was removed along the way.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210718102723_Make_ReceptionDateA2re_Nullable")]
    public partial class Make_ReceptionDateA2re_Nullable : Migration
    {
        /// <summary>
        /// Applies the schema change; any edit here needs a matching edit in Down, or rolling back
        /// leaves the database out of step with the model.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it; Down re-creates the column
            // but cannot restore those values.
            migrationBuilder.DropColumn(
                name: "DateSarresid",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "ST",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            // The nullable datetime lets existing rows take NULL, so no default is needed here.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                type: "datetime",
                nullable: true);

            // A NOT NULL column cannot be added to a table that already holds rows without a fill
            // value, so the default of 0 gives each existing row DeliveryId 0.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false,
                defaultValue: 0);

            // No store type is given, so the column type comes from the provider's mapping for
            // string.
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

            // The default is cast to short so its type matches the short column; existing rows get
            // ServerStatus 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false,
                defaultValue: (short)0);

            // The same six columns, with the same types, nullability and defaults, are added to
            // Acc_ViewCheckM, and Down drops all twelve; a change to one table's set must be made
            // to both and to Down.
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

            // Widening the column to nullable cannot fail on existing data; oldClrType and oldType
            // record the prior definition that the migration changes from.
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
        /// Reverts Up by dropping the twelve added columns, re-adding the two dropped ones and
        /// making A2re_ReceptionDate NOT NULL again.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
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

            // The column comes back as nullable nvarchar(max), and every existing row gets NULL
            // rather than its value from before Up.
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

            // No defaultValue is given, so rows that hold null in A2re_ReceptionDate are not
            // filled in; the database rejects the NOT NULL change unless no such rows remain.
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
