/*
 * Schema migration that links Acc_LastPrice rows to products and Tafsil records in the Dbo schema.
 * Up indexes PrdGuid and adds foreign keys from PrdGuid and TafsilGuid to the Guid columns of
 * Acc_Product and Acc_Tafsil. Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230319122147_Add_LastPrice_Relations")]
    public partial class Add_LastPrice_Relations : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                "IX_Acc_LastPrice_PrdGuid",
                "Acc_LastPrice",
                "PrdGuid",
                "Dbo");

            // Arguments are positional: key name, table, column, principal table, schema,
            // principal schema, principal column.
            migrationBuilder.AddForeignKey(
                "FK_Acc_LastPrice_Acc_Product_PrdGuid",
                "Acc_LastPrice",
                "PrdGuid",
                "Acc_Product",
                "Dbo",
                "Dbo",
                "Guid");

            // Applying fails if any existing non-null TafsilGuid has no matching Acc_Tafsil Guid.
            migrationBuilder.AddForeignKey(
                "FK_Acc_LastPrice_Acc_Tafsil_TafsilGuid",
                "Acc_LastPrice",
                "TafsilGuid",
                "Acc_Tafsil",
                "Dbo",
                "Dbo",
                "Guid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                "FK_Acc_LastPrice_Acc_Product_PrdGuid",
                "Acc_LastPrice",
                "Dbo");

            migrationBuilder.DropForeignKey(
                "FK_Acc_LastPrice_Acc_Tafsil_TafsilGuid",
                "Acc_LastPrice",
                "Dbo");

            // The index is dropped only after the foreign keys, since the PrdGuid key may depend
            // on it.
            migrationBuilder.DropIndex(
                "IX_Acc_LastPrice_PrdGuid",
                "Acc_LastPrice",
                "Dbo");
        }
    }
}
