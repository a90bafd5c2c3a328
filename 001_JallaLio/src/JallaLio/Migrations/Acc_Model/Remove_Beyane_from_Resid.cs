/*
 * Removes the Beyane and State columns from Acc_Resid, first keeping each positive Beyane as text
 * in Description and running a stored SQL script; Down re-creates both columns but not their data.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using JallaLio.Properties;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230816072628_Remove_Beyane_from_Resid")]
    public partial class Remove_Beyane_from_Resid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CHAR(13)+CHAR(10) starts a new line, and 'N0' writes a grouped whole number, e.g.
            // 1234 becomes 1,234; this must run before Beyane is dropped.
            migrationBuilder.Sql("Update Acc_Resid set Description=Description+ CHAR(13) + CHAR(10) +N' پیش دریافت: '+  format(Beyane,'N0') where Beyane>0");
            migrationBuilder.Sql(Resources.UpdateResids);
            migrationBuilder.DropColumn("Beyane", "Acc_Resid", "Dbo");
            migrationBuilder.DropColumn("State", "Acc_Resid", "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restored rows get zero here; the old amounts survive only inside Description text.
            migrationBuilder.AddColumn<decimal>("Beyane", "Acc_Resid", "decimal(18, 3)", schema: "Dbo", nullable: false, defaultValue: 0m);
            migrationBuilder.AddColumn<int>("State", "Acc_Resid", "int", schema: "Dbo", nullable: false, defaultValue: 0);
        }
    }
}
