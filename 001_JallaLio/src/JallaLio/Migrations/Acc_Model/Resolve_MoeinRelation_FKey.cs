/*
 * Replaces the primary key of Dbo.Acc_MoeinTafsilLevelRelations: Up makes Level part of the key
 * and Down restores the two-column key on MoeinGuid and TafsilGroupGuid.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230228162754_Resolve_MoeinRelation_FKey")]
    public partial class Resolve_MoeinRelation_FKey : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A table holds one primary key and the new key reuses this name, so the old key must
            // be dropped first.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_MoeinTafsilLevelRelations",
                schema: "Dbo",
                table: "Acc_MoeinTafsilLevelRelations");

            // With Level in the key, rows (m, t, 1) and (m, t, 2) may both exist.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_MoeinTafsilLevelRelations",
                schema: "Dbo",
                table: "Acc_MoeinTafsilLevelRelations",
                columns: new[] { "MoeinGuid", "TafsilGroupGuid", "Level" });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_MoeinTafsilLevelRelations",
                schema: "Dbo",
                table: "Acc_MoeinTafsilLevelRelations");

            // This fails if rows share MoeinGuid and TafsilGroupGuid but differ in Level.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_MoeinTafsilLevelRelations",
                schema: "Dbo",
                table: "Acc_MoeinTafsilLevelRelations",
                columns: new[] { "MoeinGuid", "TafsilGroupGuid" });
        }
    }
}
