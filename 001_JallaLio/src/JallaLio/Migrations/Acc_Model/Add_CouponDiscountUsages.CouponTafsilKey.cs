/*
 * Creates the Acc_CouponDiscountUsages table in the Dbo schema, holding one usage count for each
 * pairing of a coupon and a tafsil Guid.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_CouponDiscountUsages : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Acc_CouponDiscountUsages",
                schema: "Dbo",
                columns: table => new
                {
                    CouponGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UsageCount = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The composite clustered key allows one row per coupon and tafsil pair, so a
                    // repeated use by the same pair has to update UsageCount rather than insert a
                    // new row.
                    table.PrimaryKey("PK_Acc_CouponDiscountUsages", x => new { x.CouponGuid, x.TafsilGuid })
                        .Annotation("SqlServer:Clustered", true);
                    // Each CouponGuid must match a Guid in Acc_CouponDiscount; with NoAction,
                    // deleting a coupon that still has usage rows fails instead of cascading.
                    table.ForeignKey(
                        name: "FK_Acc_CouponDiscountUsages_Acc_CouponDiscount_CouponGuid",
                        column: x => x.CouponGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_CouponDiscount",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });
        }
    }
}
