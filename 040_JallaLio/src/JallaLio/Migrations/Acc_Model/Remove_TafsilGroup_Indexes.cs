/*
 * Schema migration for the Dbo.Acc_TafsilGroup table. Up drops the unique indexes on CodeMin and
 * CodeMax and the Checked and Id columns, and Down restores them.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230816131321_Remove_TafsilGroup_Indexes")]
    public partial class Remove_TafsilGroup_Indexes : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(name: "IX_Acc_TafsilGroup_CodeMax", table: "Acc_TafsilGroup", schema: "Dbo");

            migrationBuilder.DropIndex(name: "IX_Acc_TafsilGroup_CodeMin", table: "Acc_TafsilGroup", schema: "Dbo");

            migrationBuilder.DropColumn(name: "Checked", table: "Acc_TafsilGroup", schema: "Dbo");

            migrationBuilder.DropColumn(name: "Id", table: "Acc_TafsilGroup", schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false because the column is non-nullable and its earlier values
            // were dropped in Up.
            migrationBuilder.AddColumn<bool>(name: "Checked", table: "Acc_TafsilGroup", type: "bit", schema: "Dbo", nullable: false, defaultValue: false);

            // Every existing row receives Id 0, so the restored values do not tell rows apart.
            migrationBuilder.AddColumn<short>(name: "Id", table: "Acc_TafsilGroup", type: "smallint", schema: "Dbo", nullable: false, defaultValue: (short)0);

            // Building a unique index fails if rows now share a CodeMax value, and likewise for
            // CodeMin below.
            migrationBuilder.CreateIndex(name: "IX_Acc_TafsilGroup_CodeMax", table: "Acc_TafsilGroup", column: "CodeMax", schema: "Dbo", unique: true);

            migrationBuilder.CreateIndex(name: "IX_Acc_TafsilGroup_CodeMin", table: "Acc_TafsilGroup", column: "CodeMin", schema: "Dbo", unique: true);
        }
    }
}
