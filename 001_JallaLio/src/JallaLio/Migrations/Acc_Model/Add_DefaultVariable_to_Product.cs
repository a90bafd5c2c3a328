/*
 * Entity Framework Core migration for the Acc_Model context that adds a nullable Guid column
 * DefaultVariable to Dbo.Acc_Product in Up and removes it in Down.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251009060651_Add_DefaultVariable_to_Product")]
    public partial class Add_DefaultVariable_to_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows receive NULL and no default value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "DefaultVariable",
                schema: "Dbo",
                table: "Acc_Product",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it; Up cannot restore them.
            migrationBuilder.DropColumn(
                name: "DefaultVariable",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
