/*
 * Schema migration for Acc_ModelContext. Up adds a nullable Source column to RequestLog, limits
 * RequestLog.Uri to 8192 characters and creates the SalesCoupon table. Each SalesCoupon row points
 * at two BusinessOrderItem rows: the item that made the coupon and the item that uses it. Down
 * reverses these changes, dropping SalesCoupon first and then restoring RequestLog.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20230905124612_Fix_DiscountCoupon")]
public partial class Fix_DiscountCoupon : Migration
{
	/// <inheritdoc />
	protected override void Up(MigrationBuilder migrationBuilder)
	{
		// The column is nullable, so existing RequestLog rows need no value when it is added.
		migrationBuilder.AddColumn<string>(
			name: "Source",
			table: "RequestLog",
			type: "nvarchar(max)",
			nullable: true);

		// Uri stays non-null; the change adds a maximum length of 8192.
		migrationBuilder.AlterColumn<string>(
			name: "Uri",
			table: "RequestLog",
			type: "nvarchar(max)",
			maxLength: 8192,
			nullable: false,
			oldClrType: typeof(string),
			oldType: "nvarchar(max)");

		migrationBuilder.CreateTable(
			name: "SalesCoupon",
			columns: table => new
			{
				Id = table.Column<long>(type: "bigint", nullable: false)
					.Annotation("SqlServer:Identity", "1, 1"),
				Title = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: false),
				OrderIdForUsing = table.Column<long>(type: "bigint", nullable: false),
				CouponExpireDateTimeUTC = table.Column<DateTime>(type: "datetime2", nullable: false),
				DiscountAmountInOrderCurrency = table.Column<decimal>(type: "decimal(28,14)", nullable: false),
				MinimumOrderAmountInOrderCurrency = table.Column<decimal>(type: "decimal(28,14)", nullable: true),
				RecordStatus = table.Column<byte>(type: "tinyint", nullable: false),
				DateTimeUTC_Insert = table.Column<DateTime>(type: "datetime2", nullable: false),
				DateTimeUTC_Delete = table.Column<DateTime>(type: "datetime2", nullable: false),
				OrderIdForMaking = table.Column<long>(type: "bigint", nullable: false)
			},
			constraints: table =>
			{
				table.PrimaryKey("PK_SalesCoupon", x => x.Id);
				// Deleting the BusinessOrderItem that uses a coupon also deletes that coupon.
				table.ForeignKey(
					name: "FK_SalesCoupon_BusinessOrderItem_OrderIdForUsing",
					column: x => x.OrderIdForUsing,
					principalTable: "BusinessOrderItem",
					principalColumn: "Id",
					onDelete: ReferentialAction.Cascade);
				// Restrict blocks deleting a BusinessOrderItem while a coupon it made still
				// exists.
				table.ForeignKey(
					name: "SalesCoupon_OrderIdForMaking_FK",
					column: x => x.OrderIdForMaking,
					principalTable: "BusinessOrderItem",
					principalColumn: "Id",
					onDelete: ReferentialAction.Restrict);
			});

		// Unique, so a BusinessOrderItem can be the using item of at most one coupon.
		migrationBuilder.CreateIndex(
			name: "IX_SalesCoupon_OrderIdForUsing",
			table: "SalesCoupon",
			column: "OrderIdForUsing",
			unique: true);

		// Not unique, so one BusinessOrderItem can make many coupons.
		migrationBuilder.CreateIndex(
			name: "SalesCoupon_OrderIdForMaking_SK",
			table: "SalesCoupon",
			column: "OrderIdForMaking");
	}

	/// <inheritdoc />
	protected override void Down(MigrationBuilder migrationBuilder)
	{
		// Dropping the table removes its foreign keys and indexes along with it.
		migrationBuilder.DropTable(
			name: "SalesCoupon");

		migrationBuilder.DropColumn(
			name: "Source",
			table: "RequestLog");

		// Takes the 8192 length limit off Uri.
		migrationBuilder.AlterColumn<string>(
			name: "Uri",
			table: "RequestLog",
			type: "nvarchar(max)",
			nullable: false,
			oldClrType: typeof(string),
			oldType: "nvarchar(8192)",
			oldMaxLength: 8192);
	}
}
