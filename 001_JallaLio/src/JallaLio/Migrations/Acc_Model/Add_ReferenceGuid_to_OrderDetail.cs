/*
 * An Entity Framework Core migration that adds two nullable Guid columns to Dbo.Acc_OrderDetail:
 * DicountCouponDetailGuid, which links to Acc_CouponDiscountDetail, and ReferenceGuid, which links
 * back to another Acc_OrderDetail row. Up adds the columns, then their indexes, then the foreign
 * keys. Down removes the same objects in reverse, so each constraint is dropped before the column
 * it uses.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231021121405_Add_ReferenceGuid_to_OrderDetail")]
    public partial class Add_ReferenceGuid_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order detail rows simply get null and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: true);

            // Indexes each new foreign key column so lookups and constraint checks by coupon
            // detail do not scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "DicountCouponDetailGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ReferenceGuid");

            // With NoAction, deleting a coupon discount detail row fails while any order detail
            // still points at it; nothing cascades and nothing is set to null.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_CouponDiscountDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "DicountCouponDetailGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_CouponDiscountDetail",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Self-reference within Acc_OrderDetail: a row may point at another row's Guid, and
            // that target cannot be deleted while referenced.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ReferenceGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_OrderDetail",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first, because the indexes and columns below cannot be dropped while
            // a constraint still uses them.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_CouponDiscountDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Dropping the columns discards any stored coupon and reference links, so running Down
            // loses that data.
            migrationBuilder.DropColumn(
                name: "DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");
        }
    }
}
