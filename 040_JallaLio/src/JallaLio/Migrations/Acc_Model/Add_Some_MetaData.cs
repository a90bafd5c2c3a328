/*
 * Swaps one set of columns for another across the accounting tables under the Dbo schema, as an
 * Entity Framework Core migration that the tooling runs against Acc_ModelContext. Up first drops
 * the IsTax flag from seven header tables. It then adds a nullable MetaData text column to four
 * tables, a required StatusId to seven tables and a required RealAmount to Acc_PrdAnbarGardaniDet.
 * Down undoes each step by dropping what Up added and re-creating the IsTax flags. Each step names
 * its table and schema explicitly, so the statements do not depend on the connection's default
 * schema.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221108110325_Add_Some_MetaData")]
    public partial class Add_Some_MetaData : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping IsTax deletes the stored flag values along with the column. Down re-creates
            // the column but fills every row with false, so a round trip of Up then Down does not
            // bring the old flags back.
            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Sanad");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Reception");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Pardakht");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Order");

            // The two cheque operation tables lose IsTax the same way as the other five, and both
            // get a StatusId further down.
            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            // MetaData is nullable, so existing rows simply read null and no default value is
            // needed. No column type is given, so the provider maps it from the string CLR type.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_SanadDet",
                nullable: true);

            // StatusId is non-nullable, so the default of 0 is what lets the column be added to a
            // table that already has rows. Without a default the database would have no value for
            // existing rows and would reject the new NOT NULL column. Every existing Acc_Sanad row
            // starts at status 0.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Sanad",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Reception",
                nullable: false,
                defaultValue: (short)0);

            // decimal(18, 3) keeps 18 digits in total with 3 after the point, which leaves 15
            // before it. For example 123456789012345.678 fits. Existing rows get 0 through the
            // default.
            migrationBuilder.AddColumn<decimal>(
                name: "RealAmount",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardaniDet",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // Acc_PrdAnbarGardani gets both MetaData and StatusId. In the other pairs, the header
            // table gets StatusId and a related table, such as Acc_SanadDet or
            // Acc_ReceptionHavale, gets MetaData.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PardakhtBank",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Pardakht",
                nullable: false,
                defaultValue: (short)0);

            // Acc_Order gains only StatusId, and no MetaData column is added for it.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first drops the twelve columns Up added, which discards whatever MetaData,
            // StatusId and RealAmount values were written since Up ran.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_SanadDet");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Sanad");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Reception");

            // RealAmount is dropped only from Acc_PrdAnbarGardaniDet, the one table where Up added
            // it.
            migrationBuilder.DropColumn(
                name: "RealAmount",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardaniDet");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PardakhtBank");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Pardakht");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            // IsTax is re-created with an explicit "bit" type as a non-nullable column. The false
            // default is required so that rows already in the table get a value.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Sanad",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Reception",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Pardakht",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_Order",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // This is the last of the seven IsTax re-adds, one for each table Up dropped it from,
            // so after Down each of those tables has the flag again, with false in every row.
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }
    }
}
