/*
 * Reshapes the Acc_PrdSerial table and gives it a child table. Up moves the product link from
 * PrdGuid to a new ProductGuid column and copies the values across in SQL. It drops the order,
 * detail and SMS columns, makes the dates and codes nullable with a bounded length, and adds
 * unique filtered indexes on Serial and GarrantyCode. It also creates Acc_PrdSerialDetail, whose
 * rows each point back to one serial row. Down restores the old schema in roughly mirror order,
 * but not the old data.
 */
#nullable disable

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220525140025_Fix_PrdSerial")]
    public partial class Fix_PrdSerial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys on the columns being removed go first, because SQL Server refuses to
            // drop a column that a constraint still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_OrderDetail_DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Order_OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // These indexes sit on columns dropped further down, and SQL Server will not drop a
            // column an index depends on, so they must go before the DropColumn calls.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // The column is non-nullable, so every row already in the table receives the default
            // given here, which is then replaced by the row's PrdGuid before that column is dropped.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The copy runs after ProductGuid exists and before PrdGuid is dropped. With no WHERE
            // clause it touches every row: a row whose PrdGuid is X ends with ProductGuid X in
            // place of the default.
            migrationBuilder.Sql("UPDATE [Dbo].[Acc_PrdSerial] SET [ProductGuid] = [PrdGuid]");

            // The values in these columns are discarded, apart from PrdGuid, which was copied into
            // ProductGuid above. Nothing in this migration copies them
            // into Acc_PrdSerialDetail, which starts out empty.
            migrationBuilder.DropColumn(
                name: "Description",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "DetailType",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // DetailType and IsKhoroj reappear with the same CLR types as columns of
            // Acc_PrdSerialDetail, so each serial can hold many such entries instead of one.
            migrationBuilder.DropColumn(
                name: "IsKhoroj",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // PrdGuid may only be dropped after the UPDATE above has copied it; moving this step
            // earlier would lose every row's product link.
            migrationBuilder.DropColumn(
                name: "PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "Sms",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "SmsMob",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Only nullability changes here; the datetime type and existing values stay as they
            // are.
            migrationBuilder.AlterColumn<DateTime>(
                name: "StartDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime");

            // Shrinking from nvarchar(max) to 200 characters lets Serial carry the unique index
            // created below, since SQL Server cannot use nvarchar(max) as an index key. The ALTER
            // fails if any stored serial is longer than 200 characters.
            migrationBuilder.AlterColumn<string>(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                maxLength: 200,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            // GarrantyCode is narrowed for the same reason as Serial, so its unique index can be
            // built; values over 200 characters would make this step fail.
            migrationBuilder.AlterColumn<string>(
                name: "GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                maxLength: 200,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            // Like StartDate, EndDate keeps its type and data and only becomes nullable.
            migrationBuilder.AlterColumn<DateTime>(
                name: "EndDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime");

            // Each detail row links to one serial row through MasterGuid. ForeignGuid gets no
            // foreign key, so the database does not check what it refers to.
            migrationBuilder.CreateTable(
                name: "Acc_PrdSerialDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    ForeignGuid = table.Column<Guid>(nullable: false),
                    DetailType = table.Column<short>(nullable: false),
                    IsKhoroj = table.Column<bool>(nullable: false),
                    EntryDate = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the Guid column alone; the schema gives it no default, so inserts
                    // must supply it.
                    table.PrimaryKey("PK_Acc_PrdSerialDetail", x => x.Guid);
                    // No onDelete action is given, so the migration default of no action applies:
                    // deleting a serial row that still has detail rows is rejected.
                    table.ForeignKey(
                        name: "FK_Acc_PrdSerialDetail_Acc_PrdSerial_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PrdSerial",
                        principalColumn: "Guid");
                });

            // The filter makes uniqueness apply only to non-null codes, so any number of rows may
            // lack a code, but two rows sharing a code are refused. The index cannot be created if
            // existing rows already share a code.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "GarrantyCode",
                unique: true,
                filter: "GarrantyCode IS NOT NULL");

            // A plain index on the new link column speeds joins and lets the product key's checks
            // avoid a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "ProductGuid");

            // Like GarrantyCode, Serial is unique only among non-null values. Duplicates already
            // in the table make this step fail.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "Serial",
                unique: true,
                filter: "Serial IS NOT NULL");

            // This index serves lookups of all detail rows for one serial and the checks made by
            // the MasterGuid key.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerialDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail",
                column: "MasterGuid");

            // This key is added last, after the column and its index exist. It requires every
            // ProductGuid value, including those copied from PrdGuid for existing rows, to match an
            // Acc_Product row.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "ProductGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The ProductGuid key must go before its index and column are dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Dropping the table discards every detail row; none of its data is written back to
            // Acc_PrdSerial.
            migrationBuilder.DropTable(
                name: "Acc_PrdSerialDetail",
                schema: "Dbo");

            // The three new indexes are removed before Serial and GarrantyCode return to
            // nvarchar(max), which cannot be an index key, and before ProductGuid is dropped.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // ProductGuid is dropped without being copied back; the PrdGuid column re-added below
            // receives only its default.
            migrationBuilder.DropColumn(
                name: "ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Going back to NOT NULL fails if any row now has a null StartDate, because SQL Server
            // rejects the ALTER while nulls remain.
            migrationBuilder.AlterColumn<DateTime>(
                name: "StartDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime",
                oldNullable: true);

            // Serial goes back to non-null nvarchar(max); rows with a null serial make this step
            // fail.
            migrationBuilder.AlterColumn<string>(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(string),
                oldMaxLength: 200,
                oldNullable: true);

            // GarrantyCode is restored the same way and fails the same way on null codes.
            migrationBuilder.AlterColumn<string>(
                name: "GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(string),
                oldMaxLength: 200,
                oldNullable: true);

            // EndDate returns to NOT NULL under the same condition as StartDate.
            migrationBuilder.AlterColumn<DateTime>(
                name: "EndDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime",
                oldNullable: true);

            // Every existing row gets an empty Description; the text removed by Up is not
            // recovered.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // This Guid column and the ones added below are non-nullable, so every row takes the
            // default given here rather than its former value.
            migrationBuilder.AddColumn<Guid>(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Each row's DetailType comes back as 0, whatever it held before Up ran.
            migrationBuilder.AddColumn<short>(
                name: "DetailType",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<bool>(
                name: "IsKhoroj",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Sms comes back as false on every row.
            migrationBuilder.AddColumn<bool>(
                name: "Sms",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // SmsMob is nullable with no default, so every existing row gets null.
            migrationBuilder.AddColumn<string>(
                name: "SmsMob",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: true);

            // The indexes are rebuilt once their columns exist and before the foreign keys that
            // use them.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "DetailGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "OrderGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "PrdGuid");

            // The keys are restored last. Each check runs against the default values now in every
            // row, so a key is only added if those values match rows in the referenced table.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_OrderDetail_DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "DetailGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_OrderDetail",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Order_OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "OrderGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Order",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "PrdGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid");
        }
    }
}
