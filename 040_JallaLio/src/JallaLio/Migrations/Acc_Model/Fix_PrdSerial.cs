/*
 * Reshapes the Acc_PrdSerial table with an Entity Framework Core migration and moves its per-order
 * detail data into a new child table, Acc_PrdSerialDetail. Up first removes the foreign keys and
 * indexes that depend on the columns being dropped. It then drops or alters those columns and
 * renames PrdGuid to ProductGuid by adding, copying and dropping. Last it creates the child table,
 * the new indexes and the product foreign key. The order matters because each step needs the ones
 * before it to have already run.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220525140025_Fix_PrdSerial")]
    public partial class Fix_PrdSerial : Migration
    {
        /// <summary>
        /// Steps run in the order written, so constraints are dropped before their columns and
        /// created only after the columns they use exist.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server refuses to drop a column that a foreign key constraint still references,
            // so these three constraints go first.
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

            // The indexes on DetailGuid, OrderGuid and PrdGuid must also be gone before those
            // columns can be dropped.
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

            // Dropping these columns discards their data. DetailGuid, DetailType and IsKhoroj
            // reappear in Acc_PrdSerialDetail, but nothing here copies values into it.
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

            migrationBuilder.DropColumn(
                name: "IsKhoroj",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "OrderGuid",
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

            // StartDate becomes nullable while keeping the datetime type, so existing values stay
            // as they are.
            migrationBuilder.AlterColumn<DateTime>(
                name: "StartDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime");

            // Serial shrinks from nvarchar(max) to a 200-character limit. On SQL Server any
            // existing value longer than 200 characters makes this alter fail. The bounded length
            // is also what lets the unique index below use Serial as a key, since max types cannot
            // be index keys.
            migrationBuilder.AlterColumn<string>(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                maxLength: 200,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            // GarrantyCode is limited to 200 characters for the same reasons as Serial, and gets
            // its own unique index below.
            migrationBuilder.AlterColumn<string>(
                name: "GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                maxLength: 200,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            migrationBuilder.AlterColumn<DateTime>(
                name: "EndDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime");

            // Existing rows first receive this default, then take their value from PrdGuid,
            // which is dropped only after the copy. The foreign key added last checks every
            // existing row against Acc_Product.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Rows whose PrdGuid is null are skipped and keep the default set when ProductGuid was
            // added.
            migrationBuilder.Sql(
                "UPDATE [Dbo].[Acc_PrdSerial] SET [ProductGuid] = [PrdGuid] WHERE [PrdGuid] IS NOT NULL");

            // PrdGuid can be dropped here because its foreign key and index were removed earlier
            // and its values were copied just above.
            migrationBuilder.DropColumn(
                name: "PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // DetailGuid in the new table has no foreign key, so it is not checked against any
            // table.
            migrationBuilder.CreateTable(
                name: "Acc_PrdSerialDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    DetailGuid = table.Column<Guid>(nullable: false),
                    DetailType = table.Column<short>(nullable: false),
                    IsKhoroj = table.Column<bool>(nullable: false),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_PrdSerialDetail", x => x.Guid);
                    // NoAction means deleting an Acc_PrdSerial row that still has detail rows is
                    // rejected.
                    table.ForeignKey(
                        name: "FK_Acc_PrdSerialDetail_Acc_PrdSerial_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PrdSerial",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // The filter allows many rows with a null GarrantyCode. Creating the index fails if
            // two existing rows share the same non-null code.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "GarrantyCode",
                unique: true,
                filter: "GarrantyCode IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "ProductGuid");

            // If existing data holds two rows with Serial "A", creating this index fails, while
            // any number of null serials are allowed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "Serial",
                unique: true,
                filter: "Serial IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerialDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail",
                column: "MasterGuid");

            // This constraint is added last, after the copy and the index on ProductGuid. With
            // NoAction, deleting a product is rejected while any serial still references it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "ProductGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
