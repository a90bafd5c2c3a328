/*
 * An Entity Framework Core migration that renames the coupon discount master table to the Acc_
 * prefix, adds a required cashier reference to it, and points the detail table's foreign key at
 * the renamed table. Up removes the detail foreign key and the master primary key before the
 * rename. It then rebuilds the key under the new name, indexes and constrains the new CashierGuid
 * column, and reattaches the detail foreign key. Down undoes these steps in mirrored order.
 */
using System;

using JallaLio.Model;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230713105125_Fix_DiscountCupoun")]
    public partial class Fix_DiscountCupoun : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The detail foreign key depends on the master primary key, so it has to be dropped
            // first; otherwise the database would refuse the DropPrimaryKey below.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CouponDiscountDetail_Coupon_CouponDiscount_MasterGuid",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            // The key is dropped so it can be recreated with a name matching the new table,
            // because renaming a table does not rename its constraints.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Coupon_CouponDiscount",
                table: "Coupon_CouponDiscount",
                schema: "Dbo");

            migrationBuilder.RenameTable(
                name: "Coupon_CouponDiscount",
                schema: "Dbo",
                newName: "Acc_CouponDiscount",
                newSchema: "Dbo");

            // Because the column is non-nullable, rows that already exist are filled with
            // defaultValue when the column is added.
            migrationBuilder.AddColumn<Guid>(
                name: "CashierGuid",
                table: "Acc_CouponDiscount",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_CouponDiscount",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                column: "Guid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_CouponDiscount_CashierGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                column: "CashierGuid");

            // With NoAction, deleting a cashier that is still referenced by a coupon discount is
            // refused rather than cascading to the coupon discount.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CouponDiscount_Acc_Cashier_CashierGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                column: "CashierGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Cashier",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // This recreates the detail link dropped at the start, now targeting the renamed table
            // and using a constraint name that matches it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CouponDiscountDetail_Acc_CouponDiscount_MasterGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                column: "MasterGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_CouponDiscount",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Both foreign keys are dropped first, since each depends on the primary key or the column
        /// that is removed next.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CouponDiscount_Acc_Cashier_CashierGuid",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CouponDiscountDetail_Acc_CouponDiscount_MasterGuid",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_CouponDiscount",
                schema: "Dbo",
                table: "Acc_CouponDiscount");

            // The index is built on CashierGuid, so it must be removed before the column it
            // covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_CouponDiscount_CashierGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscount");

            migrationBuilder.DropColumn(
                name: "CashierGuid",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            migrationBuilder.RenameTable(
                name: "Acc_CouponDiscount",
                schema: "Dbo",
                newName: "Coupon_CouponDiscount",
                newSchema: "Dbo");

            // The old key name is restored only after the table has its old name back, and before
            // the detail foreign key that needs this key.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Coupon_CouponDiscount",
                schema: "Dbo",
                table: "Coupon_CouponDiscount",
                column: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CouponDiscountDetail_Coupon_CouponDiscount_MasterGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                column: "MasterGuid",
                principalSchema: "Dbo",
                principalTable: "Coupon_CouponDiscount",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
