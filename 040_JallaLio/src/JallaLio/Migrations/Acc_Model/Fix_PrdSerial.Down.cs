/*
 * Reverts the Fix_PrdSerial schema change on Dbo.Acc_PrdSerial. It removes the product foreign
 * key, the Acc_PrdSerialDetail table, three indexes and the ProductGuid column. It then restores
 * the earlier column shapes, re-adds eight columns and rebuilds three indexes and three foreign
 * keys on them. The steps run in dependency order: constraints and indexes go before the columns
 * they cover are dropped or widened, and new columns exist before any index or key refers to them.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220525140025_Fix_PrdSerial")]
    public partial class Fix_PrdSerial : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first because SQL Server will not drop ProductGuid further down while this
            // constraint still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Dropping this table discards every row it holds; re-applying Up does not bring that
            // data back.
            migrationBuilder.DropTable(
                name: "Acc_PrdSerialDetail",
                schema: "Dbo");

            // SQL Server cannot use an nvarchar(max) column as an index key, so this index must go
            // before GarrantyCode is widened below.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Like the foreign key above, this index depends on ProductGuid and must be removed
            // before that column is dropped.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Removed before Serial becomes nvarchar(max), for the same index key limit as
            // GarrantyCode.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Any product links stored in this column are lost.
            migrationBuilder.DropColumn(
                name: "ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            // Making the column non-nullable fails in SQL Server while any row still holds NULL in
            // StartDate, so such rows stop the whole rollback.
            migrationBuilder.AlterColumn<DateTime>(
                name: "StartDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime",
                oldNullable: true);

            // Widening from 200 characters to max keeps every value, but NOT NULL again rejects
            // existing NULL serials.
            migrationBuilder.AlterColumn<string>(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(string),
                oldMaxLength: 200,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "GarrantyCode",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(string),
                oldMaxLength: 200,
                oldNullable: true);

            // Same NOT NULL rule as StartDate: rows with a NULL EndDate make this step fail.
            migrationBuilder.AlterColumn<DateTime>(
                name: "EndDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime",
                oldNullable: true);

            // Non-nullable, so existing rows get the given default.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // Existing rows receive the default key here. The index and foreign key on this column
            // come only after all columns are added.
            migrationBuilder.AddColumn<Guid>(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<short>(
                name: "DetailType",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            // Non-nullable bit columns need a default so existing rows can take the column; each
            // existing row starts as false.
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

            migrationBuilder.AddColumn<bool>(
                name: "Sms",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // The only re-added column allowed to be NULL, so it needs no default and existing
            // rows get NULL.
            migrationBuilder.AddColumn<string>(
                name: "SmsMob",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "nvarchar(max)",
                nullable: true);

            // Built after the column exists. The foreign keys below reuse these three
            // single-column indexes for lookups.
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

            // When SQL Server adds the key it checks existing rows, so every DetailGuid must
            // already match a Guid in Acc_OrderDetail. NoAction blocks deleting a referenced
            // detail row.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_OrderDetail_DetailGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "DetailGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_OrderDetail",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Same check for OrderGuid against Acc_Order. Referenced orders cannot be deleted
            // while serial rows point at them.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Order_OrderGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "OrderGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Order",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Replaces the ProductGuid link dropped at the start, keyed on PrdGuid against
            // Acc_Product.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_PrdGuid",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                column: "PrdGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
