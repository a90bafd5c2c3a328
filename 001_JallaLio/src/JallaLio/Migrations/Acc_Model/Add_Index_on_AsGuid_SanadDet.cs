/*
 * An EF Core migration that adds a non-unique index on the AsGuid column of Dbo.Acc_SanadDet, so
 * lookups by that column can use the index instead of scanning the table. Down drops the same
 * index to undo it.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220904051007_Add_Index_on_AsGuid_SanadDet")]
    public partial class Add_Index_on_AsGuid_SanadDet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadDet_AsGuid",
                table: "Acc_SanadDet",
                column: "AsGuid",
                schema: "Dbo");
        }

        /// <summary>
        /// The index name, table and schema here must match Up exactly, or the rollback would
        /// target a different index.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadDet_AsGuid",
                table: "Acc_SanadDet",
                schema: "Dbo");
        }
    }
}
