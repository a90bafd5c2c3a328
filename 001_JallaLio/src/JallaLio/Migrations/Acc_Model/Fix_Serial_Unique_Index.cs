/*
 * Widens uniqueness on Acc_PrdSerial from Serial alone to the pair Serial and ProductGuid, and
 * Down reverts it; both indexes skip rows with a null Serial.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220731054446_Fix_Serial_Unique_Index")]
    public partial class Fix_Serial_Unique_Index : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropped first, since the old index would otherwise still reject a serial reused
            // under another product.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_Serial",
                table: "Acc_PrdSerial",
                schema: "Dbo");
            
            // Example: serial A1 under two different ProductGuid values passes; twice under one
            // ProductGuid fails.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_Serial_ProductGuid",
                table: "Acc_PrdSerial",
                columns: new[] { "Serial", "ProductGuid" },
                schema: "Dbo",
                unique: true,
                filter: "Serial IS NOT NULL");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_Serial_ProductGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");
            
            // Fails if existing rows share a serial across products, since this index requires it
            // to be unique table-wide.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_Serial",
                table: "Acc_PrdSerial",
                column: "Serial",
                schema: "Dbo",
                unique: true,
                filter: "Serial IS NOT NULL");
        }
    }
}
