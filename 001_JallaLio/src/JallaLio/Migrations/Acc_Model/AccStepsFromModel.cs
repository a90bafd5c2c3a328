/*
 * Defines a series of EF Core Migration subclasses for the Dbo schema of the Acc_ tables. Each Up
 * issues MigrationBuilder operations that add, drop, rename or alter columns, create tables and
 * indexes, or run ConnectionSqlQueries data fixes; most Down methods issue the inverse. EF Core
 * applies Up methods in migration order and Down methods in reverse, so each step relies on the
 * tables and columns the earlier ones left. Within a method the operations run in the order they
 * are added. Columns added as NOT NULL carry a default value so rows already in the table can be
 * filled.
 */
using System;
using System.Linq;
using JallaLio.AssistanceClasses;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    // The Up()/Down() of the Acc_ schema steps whose files hold only their attributes: each is written
    // from the step's name, from what the model (Acc_ModelContext) holds and from the steps before and
    // after it that touch the same tables.

    // The ticket a call detail belongs to; DeleteTicketGuid drops it again.
    public partial class AddTicketGuidInCallingLogDetail : Migration
    {
        /// <summary>
        /// TicketGuid is a nullable uniqueidentifier, so existing call details get NULL and no
        /// default value is needed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "TicketGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                type: "uniqueidentifier",
                nullable: true);
        }

        /// <summary>
        /// Dropping the column also removes every ticket link stored in it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TicketGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");
        }
    }

    public partial class Add_CostPrice_to_OrderDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CostPrice is NOT NULL, so SQL Server fills every existing order detail with the
            // default 0 when the column is added. Its decimal(18, 3) type matches the money
            // columns of the Acc_ entities.
            migrationBuilder.AddColumn<decimal>(
                name: "CostPrice",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes CostPrice together with every cost written after Up.
            migrationBuilder.DropColumn(
                name: "CostPrice",
                schema: "Dbo",
                table: "Acc_OrderDetail");
        }
    }

    // The tables Add_ChequeEntezami made the day before, brought to the shape the model holds (no later step
    // touches them): the dates renamed, Modified, SanadNo and MetaData added, Amount and CreatorUserFullName dropped.
    public partial class Add_Date_To_ChequeEntezami : Migration
    {
        /// <summary>
        /// Up renames first, then drops and adds; Down mirrors that order, adding back and dropping
        /// first and renaming last.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // RenameColumn changes only the name, so PardakhtDateM keeps every date DatePardakht
            // held.
            migrationBuilder.RenameColumn(
                name: "DatePardakht",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                newName: "PardakhtDateM");

            migrationBuilder.RenameColumn(
                name: "DateReception",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                newName: "ReceptionDateM");

            // Dropping Amount and CreatorUserFullName discards their values in every row; Down
            // re-creates the columns but not the values.
            migrationBuilder.DropColumn(
                name: "Amount",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami");

            migrationBuilder.DropColumn(
                name: "CreatorUserFullName",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami");

            // Modified is NOT NULL, so existing rows get the default given here, the smallest
            // value a SQL Server datetime column can hold.
            migrationBuilder.AddColumn<DateTime>(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // SanadNo is NOT NULL, so every existing row starts with 0.
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // MetaData is nullable nvarchar(max), so existing rows simply hold NULL.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                type: "nvarchar(max)",
                nullable: true);
            // The reception table gets the same drops and additions as the payment table above,
            // with the same types and defaults.
            migrationBuilder.DropColumn(
                name: "Amount",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami");

            migrationBuilder.DropColumn(
                name: "CreatorUserFullName",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami");

            migrationBuilder.AddColumn<DateTime>(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <summary>
        /// Down restores the earlier shape only; the amounts and creator names dropped by Up are
        /// not recovered.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Amount comes back as a NOT NULL int with no SQL type given, so the provider's
            // default for int is used and every existing row reads 0.
            migrationBuilder.AddColumn<int>(
                name: "Amount",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                nullable: false,
                defaultValue: 0);

            // With no type and no maxLength, the SQL Server provider makes this string column
            // nvarchar(max); it is nullable, so rows hold NULL.
            migrationBuilder.AddColumn<string>(
                name: "CreatorUserFullName",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                nullable: true);

            // Dropping Modified, SanadNo and MetaData loses whatever was written to them after Up.
            migrationBuilder.DropColumn(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami");

            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami");
            // The reception table is restored the same way: Amount as 0, CreatorUserFullName as
            // NULL, and the three newer columns dropped.
            migrationBuilder.AddColumn<int>(
                name: "Amount",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "CreatorUserFullName",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                nullable: true);

            migrationBuilder.DropColumn(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami");

            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami");

            // The renames run last, after the other columns of each table are back in their
            // earlier shape, and they keep the stored dates as Up's renames did.
            migrationBuilder.RenameColumn(
                name: "PardakhtDateM",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                newName: "DatePardakht");

            migrationBuilder.RenameColumn(
                name: "ReceptionDateM",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                newName: "DateReception");
        }
    }

    public partial class Add_Id_To_Sanad : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The annotation makes Id an identity with seed 1 and increment 1. SQL Server numbers
            // the rows already present when the column is added, so three existing documents get
            // 1, 2 and 3 in an order the server chooses, and the next insert gets 4.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Sanad",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping Id removes the numbers; running Up again would number the rows afresh from
            // 1.
            migrationBuilder.DropColumn(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Sanad");
        }
    }

    // Remove_Id_From_Order drops the column again (its Down re-adds it in this shape).
    public partial class Add_Id_to_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // As for Acc_Sanad: existing orders are numbered from 1 in steps of 1, and new orders
            // continue the sequence.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Order",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the order numbers; re-adding the column numbers the rows afresh.
            migrationBuilder.DropColumn(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }

    // The columns the later steps do not add (delivery and server fields, minutes, Id2 range, inactivity,
    // target status, SanadGuid) nor index (Guid, ServerStatus).
    public partial class Add_SanadStatusReport : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Columns without an explicit type take the SQL Server provider defaults: int,
            // uniqueidentifier, bit, smallint and nvarchar(max). Only Modified is pinned to
            // datetime. Guid is an ordinary column here, with no index and no uniqueness.
            migrationBuilder.CreateTable(
                name: "Acc_SanadStatusReport",
                schema: "Dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    AsType = table.Column<short>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    MetaData = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Id is the primary key, which SQL Server makes clustered when nothing else is
                    // specified, so rows are stored in Id order.
                    table.PrimaryKey("PK_Acc_SanadStatusReport", x => x.Id);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the table with all its rows.
            migrationBuilder.DropTable(
                name: "Acc_SanadStatusReport",
                schema: "Dbo");
        }
    }

    public partial class Add_SomeFields_to_Coupon : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both new coupon columns are NOT NULL with default 0, so every existing coupon gets
            // Mode 0 and DeadLineForUse 0.
            migrationBuilder.AddColumn<short>(
                name: "Mode",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<int>(
                name: "DeadLineForUse",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops both columns and the values written to them.
            migrationBuilder.DropColumn(
                name: "Mode",
                schema: "Dbo",
                table: "Acc_CouponDiscount");

            migrationBuilder.DropColumn(
                name: "DeadLineForUse",
                schema: "Dbo",
                table: "Acc_CouponDiscount");
        }
    }

    // Empties the null strings of the Acc_ tables (ConnectionSqlQueries.FixStringAccountnig).
    public partial class Fix_String_and_Change_double_to_decimal : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up makes no schema change of its own. The helper works on this step's
            // migrationBuilder, so whatever it issues runs at this point in the migration order.
            ConnectionSqlQueries.FixStringAccountnig(migrationBuilder);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The empty strings written in place of nulls stay.
        }
    }

    // The table Add_TempBarcodePrint made an hour before, brought to the columns the model holds.
    public partial class Fix_TempBarcodePrint : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Date is dropped outright. MasterDate, added below, is a new column rather than a
            // rename, so the old dates are not carried over.
            migrationBuilder.DropColumn(
                name: "Date",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "UserGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "BatchNo",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "SerialNo",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            // Row goes like the rest; nothing copies its values into the new columns.
            migrationBuilder.DropColumn(
                name: "Row",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "Type",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "Description",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "PrintDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "ProductionDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "ExpiryDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            // AsType, DetailGuid, MasterGuid, MasterDate and Modified are NOT NULL and carry
            // defaults. The other six new columns are nullable and start as NULL.
            migrationBuilder.AddColumn<short>(
                name: "AsType",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            // Barcode, and GuarantyCode below, are bounded at nvarchar(500); the maxLength states
            // that bound in the operation alongside the SQL type.
            migrationBuilder.AddColumn<string>(
                name: "Barcode",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DetailDescription",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "nvarchar(max)",
                nullable: true);

            // DetailGuid and MasterGuid are NOT NULL, so rows already present get the default Guid
            // supplied here.
            migrationBuilder.AddColumn<Guid>(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<string>(
                name: "GuarantyCode",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            // Both guaranty dates are nullable, so a print row may have neither date or just one.
            migrationBuilder.AddColumn<DateTime>(
                name: "GuarantyEndDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "GuarantyStartDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: true);

            // MasterDate gives rows already present the smallest SQL Server datetime, as Modified
            // does below.
            migrationBuilder.AddColumn<DateTime>(
                name: "MasterDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<string>(
                name: "MasterDescription",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<DateTime>(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));
        }

        /// <summary>
        /// Down adds the ten old columns back and then drops the eleven new ones. Rows survive, but
        /// every restored value is a default or NULL, not what Up dropped.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<DateTime>(
                name: "Date",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Without an explicit type, UserGuid becomes uniqueidentifier, and Row below becomes
            // smallint, the provider defaults for Guid and short.
            migrationBuilder.AddColumn<Guid>(
                name: "UserGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // BatchNo and SerialNo give maxLength 500 without a type, which the provider turns
            // into nvarchar(500).
            migrationBuilder.AddColumn<string>(
                name: "BatchNo",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SerialNo",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "Row",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                nullable: false,
                defaultValue: (short)0);

            // Type and Description get neither a type nor a length, so they come back as
            // nvarchar(max).
            migrationBuilder.AddColumn<string>(
                name: "Type",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                nullable: true);

            // PrintDate is restored NOT NULL with the smallest-datetime default; ProductionDate
            // and ExpiryDate are nullable and start as NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "PrintDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "ProductionDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "ExpiryDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                type: "datetime",
                nullable: true);

            // Dropping the eleven new columns discards the barcode, guaranty and master data
            // written after Up.
            migrationBuilder.DropColumn(
                name: "AsType",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "Barcode",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "DetailDescription",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "GuarantyCode",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "GuarantyEndDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "GuarantyStartDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "MasterDate",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "MasterDescription",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");

            migrationBuilder.DropColumn(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint");
        }
    }

    // Replaces the table Add_ShippingMark made by the one the model maps (Ralvibex_ShippingMark).
    public partial class Improve_ShippingMark : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old table is dropped before the new one is created, so any shipping marks in
            // Acc_ShippingMark are lost rather than copied.
            migrationBuilder.DropTable(
                name: "Acc_ShippingMark",
                schema: "Dbo");

            // Name is NOT NULL and limited to 250 characters because it is part of the primary
            // key, which cannot hold NULL and needs a bounded column.
            migrationBuilder.CreateTable(
                name: "Ralvibex_ShippingMark",
                schema: "Dbo",
                columns: table => new
                {
                    Name = table.Column<string>(maxLength: 250, nullable: false),
                    AsGuid = table.Column<Guid>(nullable: false),
                    AsType = table.Column<short>(nullable: false),
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Length = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Width = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Height = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    NetWeight = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    GrossWeight = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TrackingNumber = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key (Name, AsGuid, AsType) allows one row per name for each
                    // AsGuid and AsType pair; a second row with the same three values is rejected.
                    // It fits SQL Server's 900-byte index key limit: up to 500 bytes for
                    // nvarchar(250), 16 for the Guid and 2 for the short, 518 in all.
                    table.PrimaryKey("PK_Ralvibex_ShippingMark", x => new { x.Name, x.AsGuid, x.AsType })
                        .Annotation("SqlServer:Clustered", true);
                });

            // Guid is not the key but gets a unique index, so two rows cannot share a Guid and a
            // lookup by Guid finds at most one mark.
            migrationBuilder.CreateIndex(
                name: "IX_Ralvibex_ShippingMark_Guid",
                schema: "Dbo",
                table: "Ralvibex_ShippingMark",
                column: "Guid",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the new table first, so the old table is recreated after it, empty.
            migrationBuilder.DropTable(
                name: "Ralvibex_ShippingMark",
                schema: "Dbo");

            // UpOperations builds Add_ShippingMark's Up on a fresh MigrationBuilder and returns
            // its operations. Appending each one to this builder recreates Acc_ShippingMark in the
            // shape that step gave it.
            new Add_ShippingMark().UpOperations.ToList().ForEach(migrationBuilder.Operations.Add);
        }
    }

    public partial class Make_CashierGuid_as_Nullable_in_ViewSanadDetailCover : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // oldClrType and oldType describe the column as it stands, which EF Core needs to emit
            // the ALTER COLUMN that makes CashierGuid nullable.
            migrationBuilder.AlterColumn<Guid>(
                name: "CashierGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // SQL Server refuses to make the column NOT NULL again while any row holds NULL in it,
            // so such rows must get a value before Down runs.
            migrationBuilder.AlterColumn<Guid>(
                name: "CashierGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);
        }
    }

    // The model holds no unique index on Acc_UserAcc.Name (nvarchar(max)), so only the depot and cashier
    // names get one.
    public partial class Make_Name_Unique_In_Depot_Cashier_UserAcc : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creating a unique index fails if the table already holds two rows with the same
            // name, so duplicates must be resolved before Up. Afterwards, any insert or update
            // that repeats a name is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Depot_Name",
                schema: "Dbo",
                table: "Acc_Depot",
                column: "Name",
                unique: true);

            // The cashier index works the same way; being an unfiltered unique index, it also lets
            // only one row have a NULL name.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Cashier_Name",
                schema: "Dbo",
                table: "Acc_Cashier",
                column: "Name",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops both indexes, after which duplicate names are accepted again.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Depot_Name",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Cashier_Name",
                schema: "Dbo",
                table: "Acc_Cashier");
        }
    }

    // Customer groups and titles have their unique (filtered) Name indexes from other steps.
    public partial class Make_Name_Unique_In_prdGroup_Vahed_CusGroup_Title : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Product groups and units follow the same rule as depots and cashiers: existing
            // duplicates make the step fail, and later duplicates are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductGroup_Name",
                schema: "Dbo",
                table: "Acc_ProductGroup",
                column: "Name",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductVahed_Name",
                schema: "Dbo",
                table: "Acc_ProductVahed",
                column: "Name",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down lifts the uniqueness on both tables.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductGroup_Name",
                schema: "Dbo",
                table: "Acc_ProductGroup");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductVahed_Name",
                schema: "Dbo",
                table: "Acc_ProductVahed");
        }
    }

    public partial class Make_Tafsil_Nullable_in_Anbargardani_and_Sanad : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up lets the four Tafsil columns of Acc_PrdAnbarGardani hold NULL; existing values
            // are unchanged.
            migrationBuilder.AlterColumn<Guid>(
                name: "EzafeCreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.AlterColumn<Guid>(
                name: "EzafeDebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.AlterColumn<Guid>(
                name: "KasrCreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.AlterColumn<Guid>(
                name: "KasrDebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Acc_SanadDet.TafsilGuid gets the same change, so a document line may carry no
            // Tafsil.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_SanadDet",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down restores NOT NULL on all five columns. SQL Server rejects each change while
            // that column holds a NULL, so rows written after Up without a Tafsil must be filled
            // in first.
            migrationBuilder.AlterColumn<Guid>(
                name: "EzafeCreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "EzafeDebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "KasrCreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "KasrDebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_SanadDet",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);
        }
    }

    // The prices live in Acc_ProductPriceRelation (Add_ProductPriceRelation) from here on.
    public partial class Remove_Prices_from_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up drops 36 columns: four buy prices and eight each of sell price, sell quantity,
            // SellKasr and SellSood. Their values are lost for every product. Product keeps
            // members with these names as [NotMapped], so code reading them still builds but gets
            // in-memory values only.
            migrationBuilder.DropColumn(
                name: "Buy1",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Buy2",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Buy3",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "BuyLast",
                schema: "Dbo",
                table: "Acc_Product");

            // Sell1 to Sell8 and their Qt columns are the eight price slots; each slot's price and
            // quantity are dropped together.
            migrationBuilder.DropColumn(
                name: "Sell1",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell2",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell3",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell4",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell5",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell6",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell7",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell8",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell1Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell2Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell3Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell4Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell5Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell6Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell7Qt",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Sell8Qt",
                schema: "Dbo",
                table: "Acc_Product");

            // SellKasr and SellSood, eight of each, complete the 36 dropped columns.
            migrationBuilder.DropColumn(
                name: "SellKasr1",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr2",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr3",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr4",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr5",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr6",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr7",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellKasr8",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood1",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood2",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood3",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood4",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood5",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood6",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood7",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "SellSood8",
                schema: "Dbo",
                table: "Acc_Product");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down adds all 36 columns back as NOT NULL decimal(18, 3) with default 0, so every
            // product returns with zero in each.
            migrationBuilder.AddColumn<decimal>(
                name: "Buy1",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Buy2",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Buy3",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "BuyLast",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell1",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell2",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell3",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell4",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell5",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell6",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell7",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell8",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // The quantity columns are restored as decimal(18, 3), like the prices.
            migrationBuilder.AddColumn<decimal>(
                name: "Sell1Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell2Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell3Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell4Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell5Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell6Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell7Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Sell8Qt",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr1",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr2",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr3",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr4",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr5",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr6",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr7",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellKasr8",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood1",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood2",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood3",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood4",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood5",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood6",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood7",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "SellSood8",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }
    }

    // T1 to T8 go to Acc_PrdTechnical (ConnectionSqlQueries.FixTechnicalInfo) before they are dropped.
    public partial class Remove_TechnicalInfo_from_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // FixTechnicalInfo is issued before the drops, so its operations run while T1 to T8
            // still exist. Issued after them, the columns it reads would already be gone.
            ConnectionSqlQueries.FixTechnicalInfo(migrationBuilder);

            // Each drop removes one text column; TechnicalProductType values 1 to 8 give the kind
            // each of T1 to T8 held.
            migrationBuilder.DropColumn(
                name: "T1",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T2",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T3",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T4",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T5",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T6",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T7",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "T8",
                schema: "Dbo",
                table: "Acc_Product");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down only adds the columns back, as NOT NULL nvarchar(max) with a default. The texts
            // now in Acc_PrdTechnical are not copied back, and every product gets the default
            // value in all eight.
            migrationBuilder.AddColumn<string>(
                name: "T1",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T2",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T3",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T4",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T5",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T6",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T7",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "T8",
                schema: "Dbo",
                table: "Acc_Product",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");
        }
    }

    // With Ordinal and Status and their indexes, which Fix_ProductPriceRelation_Index and
    // Fix_ProductPriceRelation drop.
    public partial class Add_ProductPriceRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up creates the price table. A NULL UnitGuid lets a price belong to no unit, the
            // money columns use decimal(18, 3), and the delivery fields give each price row its
            // own sync state.
            migrationBuilder.CreateTable(
                name: "Acc_ProductPriceRelation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    ProductGuid = table.Column<Guid>(nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Quantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Profit = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    KasrRial = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    PriceLevelGuid = table.Column<Guid>(nullable: false),
                    UnitGuid = table.Column<Guid>(nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                    Type = table.Column<short>(nullable: false),
                    Ordinal = table.Column<short>(type: "smallint", nullable: false),
                    Status = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // Clustered false keeps the Guid key from ordering the rows on disk, which
                    // leaves the clustered index for the product grouping below.
                    table.PrimaryKey("PK_Acc_ProductPriceRelation", x => x.Guid)
                        .Annotation("SqlServer:Clustered", false);
                    // No onDelete is given, so the MigrationBuilder default, NoAction, applies:
                    // deleting a price level still referenced by a price row fails.
                    table.ForeignKey(
                        name: "FK_Acc_ProductPriceRelation_Acc_ProductPriceLevel_PriceLevelGuid",
                        column: x => x.PriceLevelGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ProductPriceLevel",
                        principalColumn: "Guid");
                    // The same holds for products: a product with price rows cannot be deleted
                    // until those rows are removed.
                    table.ForeignKey(
                        name: "FK_Acc_ProductPriceRelation_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid");
                    // A NULL UnitGuid is not checked against Acc_ProductVahed; a non-null one must
                    // name an existing unit.
                    table.ForeignKey(
                        name: "FK_Acc_ProductPriceRelation_Acc_ProductVahed_UnitGuid",
                        column: x => x.UnitGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ProductVahed",
                        principalColumn: "Guid");
                });

            // Each foreign-key column gets its own index, so joins and the checks on deleting a
            // level, product or unit do not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_PriceLevelGuid",
                schema: "Dbo",
                table: "Acc_ProductPriceRelation",
                column: "PriceLevelGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_ProductGuid",
                schema: "Dbo",
                table: "Acc_ProductPriceRelation",
                column: "ProductGuid");

            // The ServerStatus index serves queries that filter price rows by their delivery
            // state.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_ServerStatus",
                schema: "Dbo",
                table: "Acc_ProductPriceRelation",
                column: "ServerStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_UnitGuid",
                schema: "Dbo",
                table: "Acc_ProductPriceRelation",
                column: "UnitGuid");

            // The clustered index stores a product's prices together, ordered by unit and then
            // Ordinal. It is not unique, so two prices of the same product and unit may share an
            // Ordinal.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_ProductGuid_UnitGuid_Ordinal",
                schema: "Dbo",
                table: "Acc_ProductPriceRelation",
                columns: new[] { "ProductGuid", "UnitGuid", "Ordinal" })
                .Annotation("SqlServer:Clustered", true);

            // This index is unique across the whole table: two rows with Ordinal 1 and Status true
            // are rejected even when they belong to different products.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_Ordinal_Status",
                schema: "Dbo",
                table: "Acc_ProductPriceRelation",
                columns: new[] { "Ordinal", "Status" },
                unique: true);
        }
    }
}
