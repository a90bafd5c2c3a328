/*
 * Entity Framework Core migration for Acc_ModelContext that enforces unique SanadNo values in
 * Dbo.Acc_PrdAnbarGardani through a unique index, and removes it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210804061323_Make_SanadNumber_Unique_in_AnbarGardani")]
    public partial class Make_SanadNumber_Unique_in_AnbarGardani : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Fails if the table already holds duplicate SanadNo values; afterwards, writes that
            // repeat a number are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdAnbarGardani_SanadNo",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                column: "SanadNo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping by the same name reverses Up, leaving column data intact.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdAnbarGardani_SanadNo",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");
        }
    }
}
