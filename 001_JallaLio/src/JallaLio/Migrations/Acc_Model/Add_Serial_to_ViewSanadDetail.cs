/*
 * An EF Core migration for Acc_ModelContext that adds a nullable string Serial column to
 * Dbo.Acc_ViewSanadDetail in Up and drops it in Down, so the schema can roll forward or back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20220907113522_Add_Serial_to_ViewSanadDetail")]
public partial class Add_Serial_to_ViewSanadDetail : Migration
{
  protected override void Up(MigrationBuilder migrationBuilder)
  {
    // Nullable, so existing rows take null without needing a default.
    migrationBuilder.AddColumn<string>(
        name: "Serial",
        schema: "Dbo",
        table: "Acc_ViewSanadDetail",
        nullable: true);
  }

  protected override void Down(MigrationBuilder migrationBuilder)
  {
    // Any stored Serial values are lost here, and rerunning Up brings back only nulls.
    migrationBuilder.DropColumn(
        name: "Serial",
        schema: "Dbo",
        table: "Acc_ViewSanadDetail");
  }
}
