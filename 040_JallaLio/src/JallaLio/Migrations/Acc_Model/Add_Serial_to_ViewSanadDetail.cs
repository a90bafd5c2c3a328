/*
 * Schema migration for the Acc_ModelContext database: Up adds a nullable text column Serial to
 * Dbo.Acc_ViewSanadDetail, and Down drops it so the change can be rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220907113522_Add_Serial_to_ViewSanadDetail")]
    public partial class Add_Serial_to_ViewSanadDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column needs no default for rows already in the table.
            migrationBuilder.AddColumn<string>(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any Serial values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail");
        }
    }
}
