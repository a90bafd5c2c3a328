/*
 * Schema migration that drops the SanadNo column from Acc_SanadDet and the Sum column from
 * Acc_Sanad in the Dbo schema, with Down re-adding both columns.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220620092207_Remove_Sum_From_Sanad")]
    public partial class Remove_Sum_From_Sanad : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn("SanadNo", "Acc_SanadDet", schema: "Dbo");
            migrationBuilder.DropColumn("Sum", "Acc_Sanad", schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both columns come back non-nullable with a default of zero, so existing rows get 0
            // rather than their dropped values.
            migrationBuilder.AddColumn<int>("SanadNo", "Acc_SanadDet", "int", null, null, false, "Dbo", false, new int(), null, null, null, null);
            // decimal(18, 3) keeps three fractional digits, for example 12.345.
            migrationBuilder.AddColumn<decimal>("Sum", "Acc_Sanad", "decimal(18, 3)", null, null, false, "Dbo", false, new decimal(), null, null, null, null);
        }
    }
}
