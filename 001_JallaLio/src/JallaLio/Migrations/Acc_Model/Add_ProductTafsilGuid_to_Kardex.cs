/*
 * Migration that adds a nullable ProductTafsilGuid column to Dbo.Acc_Kardex, indexes it, and ties
 * it by foreign key to Acc_Tafsil.Guid with NoAction on delete, so a Tafsil row that is still
 * referenced cannot be deleted. Because the column is nullable, existing Kardex rows simply get
 * null and need no default value. Down undoes the three steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20250507093121_Add_ProductTafsilGuid_to_Kardex")]
    public partial class Add_ProductTafsilGuid_to_Kardex : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ستون جدید
            migrationBuilder.AddColumn<Guid>(
                name: "ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Kardex",
                nullable: true);

            // ایندکس
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Kardex",
                column: "ProductTafsilGuid");

            // فارن کی
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Kardex_Acc_Tafsil_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Kardex",
                column: "ProductTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is removed first because it depends on the column that is dropped
            // last.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Kardex_Acc_Tafsil_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Kardex");

            // The index must go before the column, since SQL Server refuses to drop a column that
            // an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Kardex");

            // Dropping the column discards every stored product link, so rolling back loses that
            // data.
            migrationBuilder.DropColumn(
                name: "ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Kardex");
        }
    }
}
