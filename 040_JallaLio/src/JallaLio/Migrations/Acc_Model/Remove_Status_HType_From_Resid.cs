/*
 * Drops the HType and Status columns from the Dbo.Acc_Resid table when the migration is applied,
 * and adds them back when it is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210810115250_Remove_Status_HType_From_Resid")]
    public class Remove_Status_HType_From_Resid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn("HType", "Acc_Resid", schema: "Dbo");

            migrationBuilder.DropColumn("Status", "Acc_Resid", schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The restored columns are non-nullable, so every existing row gets the default 0 or
            // false. The values removed by Up are not brought back.
            migrationBuilder.AddColumn<short>("HType", "Acc_Resid", type: "smallint", nullable: false, schema: "Dbo", defaultValue: (short)0);

            migrationBuilder.AddColumn<bool>("Status", "Acc_Resid", type: "bit", nullable: false, schema: "Dbo", defaultValue: false);
        }
    }
}
