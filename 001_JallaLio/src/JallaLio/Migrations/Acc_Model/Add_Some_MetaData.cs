/*
 * Reshapes columns in the Dbo schema through the paired Up and Down steps that Entity Framework
 * Core runs when this migration is applied or reverted. Up removes the boolean IsTax column from
 * seven tables and gives those same seven tables a non-nullable short StatusId. It also adds a
 * nullable MetaData text column to four tables and a RealAmount decimal to Acc_PrdAnbarGardaniDet.
 * Down undoes each change so the column layout returns to its earlier shape, though the dropped
 * IsTax values cannot be brought back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221108110325_Add_Some_MetaData")]
    public partial class Add_Some_MetaData : Migration
    {
        /// <summary>
        /// Runs its steps in the listed order, with drops first; every drop and add names a
        /// different column, so the order between them does not change the end result.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping IsTax discards its stored values in every row, and nothing here copies them
            // into StatusId or MetaData, so running Down later cannot recover them.
            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_Pardakht",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            // Last of the seven IsTax drops; the same seven tables receive StatusId further down.
            migrationBuilder.DropColumn(
                name: "IsTax",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            // MetaData is nullable and has no default, so rows already in the table simply hold
            // null; with no type given, the provider applies its usual mapping for a string.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Acc_SanadDet",
                schema: "Dbo",
                nullable: true);

            // Because StatusId may not be null, the default of 0 gives each row already in
            // Acc_Sanad a value; a table holding 40 rows ends with 40 rows whose StatusId is 0,
            // and the same holds for the other six StatusId additions.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Acc_ReceptionHavale",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_Reception",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // decimal(18, 3) keeps 18 digits in total with three after the point, so the largest
            // magnitude is 999999999999999.999 and an amount such as 12.5 is stored as 12.500;
            // rows already present get 0.
            migrationBuilder.AddColumn<decimal>(
                name: "RealAmount",
                table: "Acc_PrdAnbarGardaniDet",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // Acc_PrdAnbarGardani is the only table that gains both MetaData and StatusId here,
            // after losing IsTax above.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Acc_PardakhtBank",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_Pardakht",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_ChequeShOperation",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // Last StatusId addition; Down removes all seven StatusId columns before restoring
            // IsTax.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

        }

        /// <summary>
        /// Reverses Up by first dropping the twelve columns Up added (four MetaData, seven
        /// StatusId, one RealAmount) and then re-adding IsTax to the seven tables Up took it from.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping MetaData and StatusId loses whatever values were written to them after Up
            // ran.
            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Acc_ReceptionHavale",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_Reception",
                schema: "Dbo");

            // RealAmount values go with the column, while Acc_PrdAnbarGardaniDet keeps its rows.
            migrationBuilder.DropColumn(
                name: "RealAmount",
                table: "Acc_PrdAnbarGardaniDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_Pardakht",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            // IsTax comes back as a non-nullable bit with default false, so every existing row
            // reads false whatever it held before Up dropped the column.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_Sanad",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_Reception",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_PrdAnbarGardani",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_Pardakht",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_Order",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_ChequeShOperation",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // Last of the seven IsTax restorations; after it each table again carries the same set
            // of columns it had before Up.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                table: "Acc_ChequeMOperation",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

        }
    }
}
