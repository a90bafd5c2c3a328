/*
 * Entity Framework Core migration for Acc_ModelContext that adds tax-related columns in the Dbo
 * schema: one on Acc_Product and five on Acc_Order. Up adds them and Down drops the same six, so
 * rolling back discards any values stored in them. The Migration attribute's id places it in order
 * among the context's other migrations.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230618135046_Add_TaxResult_in_Order")]
    public partial class Add_TaxResult_in_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This is the only change to Acc_Product, and it is nullable, so existing products
            // need no value.
            migrationBuilder.AddColumn<string>(
                name: "TaxCode",
                schema: "Dbo",
                table: "Acc_Product",
                maxLength: 200,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TaxRefrenceNumber",
                schema: "Dbo",
                table: "Acc_Order",
                maxLength: 200,
                nullable: true);

            // This column is non-nullable, so every existing Acc_Order row gets the default 0 when
            // it is added. The other new columns start as null.
            migrationBuilder.AddColumn<short>(
                name: "TaxResult",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "TaxResultErrorCode",
                schema: "Dbo",
                table: "Acc_Order",
                maxLength: 200,
                nullable: true);

            // Unlike the other string columns, this one sets no maxLength, so the provider's
            // default string type is used.
            migrationBuilder.AddColumn<string>(
                name: "TaxResultMessage",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: true);

            // The explicit type maps this column to datetime instead of the provider's default
            // mapping for DateTime.
            migrationBuilder.AddColumn<DateTime>(
                name: "TaxSendDate",
                schema: "Dbo",
                table: "Acc_Order",
                type: "datetime",
                nullable: true);
        }

        /// <summary>
        /// Drops each column that Up added, including the Acc_Product one.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TaxCode",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "TaxRefrenceNumber",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "TaxResult",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "TaxResultErrorCode",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "TaxResultMessage",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "TaxSendDate",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
