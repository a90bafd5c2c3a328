using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20221009120914_Add_AmaniCount_to_Kardex")]
public partial class Add_AmaniCount_to_Kardex : Migration {
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder) {
        migrationBuilder.AddColumn<decimal>(
            name: "AmaniCount",
            table: "Acc_Kardex",
            type: "decimal(18, 3)",
            schema: "Dbo",
            nullable: false,
            defaultValue: 0m);
    }


    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder) {
        migrationBuilder.DropColumn("AmaniCount", "Acc_Kardex", "Dbo");
    }
}
