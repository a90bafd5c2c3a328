/*
 * Replaces the unique index on Acc_PrdSerial in the Dbo schema so uniqueness covers Serial,
 * ProductGuid and Status, with Down restoring the two-column index. Each direction drops the old
 * index before creating its replacement, and both indexes skip rows whose Serial is null.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260616075615_Fix_Serial_UniqueConstraint")]
    public partial class Fix_Serial_UniqueConstraint : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // 刪除原有唯一索引 (不含 Status)
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_Serial_ProductGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            // 建立包含 Status 的唯一索引，允許同一組 Serial+ProductGuid 但不同 Status 並存
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_Serial_ProductGuid_Status",
                table: "Acc_PrdSerial",
                schema: "Dbo",
                columns: new[] { "Serial", "ProductGuid", "Status" },
                unique: true,
                filter: "Serial IS NOT NULL");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // 回到原有唯一索引 (不含 Status)
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_Serial_ProductGuid_Status",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            // This can fail when rows exist that the three-column index allowed. For example, two
            // rows with the same Serial and ProductGuid but different Status values violate the
            // restored uniqueness. Such rows must be removed before rolling back.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_Serial_ProductGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo",
                columns: new[] { "Serial", "ProductGuid" },
                unique: true,
                filter: "Serial IS NOT NULL");
        }
    }
}
