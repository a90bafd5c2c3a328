using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_CouponEntityRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Acc_CustomerCouponRelation",
                columns: table => new
                {
                    CustomerGuid = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    DiscountCouponDetailGuid = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_CustomerCouponRelation", x => new { x.CustomerGuid, x.DiscountCouponDetailGuid });
                    table.ForeignKey(
                        name: "FK_Acc_CustomerCouponRelation_Acc_Customer_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Customer",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_CustomerCouponRelation_Acc_CouponDiscountDetail_DiscountCouponDetailGuid",
                        column: x => x.DiscountCouponDetailGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_CouponDiscountDetail",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            migrationBuilder.CreateTable(
                name: "Acc_ProductCouponRelation",
                columns: table => new
                {
                    ProductGuid = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    DiscountCouponDetailGuid = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ProductCouponRelation", x => new { x.ProductGuid, x.DiscountCouponDetailGuid });
                    table.ForeignKey(
                        name: "FK_Acc_ProductCouponRelation_Acc_CouponDiscountDetail_DiscountCouponDetailGuid",
                        column: x => x.DiscountCouponDetailGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_CouponDiscountDetail",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_ProductCouponRelation_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });
        }
    }
}
