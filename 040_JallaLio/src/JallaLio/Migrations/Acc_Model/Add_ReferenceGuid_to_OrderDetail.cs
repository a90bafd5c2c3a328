/*
 * Adds two nullable Guid columns to Dbo.Acc_OrderDetail, each with its own index and foreign key:
 * one points at a row of Acc_CouponDiscountDetail and the other at another row of Acc_OrderDetail
 * itself. Up builds each column before its index and key. Down undoes the work in the reverse
 * order: keys first, then indexes, then columns.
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
            // The column is nullable, so existing rows keep a null value and need no default. It
            // must exist before the index and foreign key below can use it.
            migrationBuilder.AddColumn<Guid>(
                name: "DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: true);

            // Also nullable; a null value means the row refers to no other order detail.
            migrationBuilder.AddColumn<Guid>(
                name: "ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: true);

            // Indexes the foreign key column so that joins and lookups on the coupon reference
            // avoid a table scan.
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

            // No onDelete argument is passed, so the builder's default referential action applies.
            // Any non-null value must match an existing Acc_CouponDiscountDetail Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_CouponDiscountDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "DicountCouponDetailGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_CouponDiscountDetail",
                principalColumn: "Guid");

            // This foreign key points back at its own table, so a non-null ReferenceGuid must
            // equal the Guid of some Acc_OrderDetail row.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ReferenceGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_OrderDetail",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The keys are dropped first because the indexes and columns they rely on cannot be
            // removed while a constraint still depends on them.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_CouponDiscountDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Each index is dropped before its column, matching the reverse of Up.
            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Dropping the column discards any coupon references stored in it.
            migrationBuilder.DropColumn(
                name: "DicountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Any order-detail references stored in this column are also lost.
            migrationBuilder.DropColumn(
                name: "ReferenceGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");
        }
    }
}
