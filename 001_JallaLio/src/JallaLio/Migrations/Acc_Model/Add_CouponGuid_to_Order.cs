/*
 * Adds a nullable Guid column CashBackCouponGuid to Dbo.Acc_Order and links it to
 * Dbo.Acc_CouponDiscount.Guid through a foreign key. Up builds the column, its index and the key
 * in that order, and Down removes them in reverse.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250522071505_Add_CouponGuid_to_Order")]
    public partial class Add_CouponGuid_to_Order : Migration
    {
        /// <summary>
        /// The column must exist before the index and key can reference it. Because the index is
        /// unique but filtered to non-null values, many orders can have no coupon while each coupon
        /// Guid can appear on at most one order.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Kolonu ekle
            migrationBuilder.AddColumn<Guid>(
                name: "CashBackCouponGuid",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: true);

            // Unique filtered index
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_CashBackCouponGuid",
                table: "Acc_Order",
                schema: "Dbo",
                column: "CashBackCouponGuid",
                unique: true,
                filter: "[CashBackCouponGuid] IS NOT NULL");

            // Foreign Key constraint (FK ismi tam olarak modelde neyse onunla aynı olmalı)
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Order_Acc_CouponDiscount_CashBackCouponGuid",
                table: "Acc_Order",
                schema: "Dbo",
                column: "CashBackCouponGuid",
                principalTable: "Acc_CouponDiscount",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key depends on the column, so it is removed first.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Order_Acc_CouponDiscount_CashBackCouponGuid",
                table: "Acc_Order",
                schema: "Dbo");

            // The index is dropped before its column is.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_CashBackCouponGuid",
                table: "Acc_Order",
                schema: "Dbo");

            // Any coupon links stored on orders are lost here.
            migrationBuilder.DropColumn(
                name: "CashBackCouponGuid",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
