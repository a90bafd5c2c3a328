/*
 * EF Core migration whose Up adds a Name column to the Acc.M_TaxClasses table and whose Down
 * removes it again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

public partial class Add_Name_to_TaxClass : Migration {
  /// <inheritdoc />
  protected override void Up(MigrationBuilder migrationBuilder) {
    // Because the column is nullable, existing rows get null and need no default value.
    _ = migrationBuilder.AddColumn<string>(
        name: "Name",
        schema: "Acc",
        table: "M_TaxClasses",
        type: "nvarchar(16)",
        nullable: true);
  }

  /// <inheritdoc />
  protected override void Down(MigrationBuilder migrationBuilder) {
    // Rolling back deletes any names stored in the column.
    _ = migrationBuilder.DropColumn(
        name: "Name",
        schema: "Acc",
        table: "M_TaxClasses");
  }
}
