/*
 * Adds two database indexes in the Dbo schema through an Entity Framework Core migration: one on
 * Acc_Reception.Date and a composite one on Acc_Order over FactorType and Date. Down removes both
 * again by name, so the index names must match those created in Up.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220928145903_addIndexOverOrderAndReceptionTable")]
    public partial class addIndexOverOrderAndReceptionTable : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reception_Date",
                table: "Acc_Reception",
                column: "Date",
                schema: "Dbo");

            // Column order matters: FactorType leads, so lookups filtering FactorType plus a Date
            // range can use this index, while Date-only filters cannot seek on it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_FactorType_Date",
                table: "Acc_Order",
                columns: new[] { "FactorType", "Date" },
                schema: "Dbo");
        }

        /// <summary>
        /// Reverses Up by dropping each index it created, leaving both tables' data untouched.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
           
            migrationBuilder.DropIndex(
                name: "IX_Acc_Reception_Date",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_FactorType_Date",
                table: "Acc_Order",
                schema: "Dbo");
             
        }
    }
}
