/*
 * An Entity Framework Core migration removes the IdProductLower column and its index from
 * Dbo.Ralvibex_Product, and its Down step restores both, with the column back as nullable
 * nvarchar(100).
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20210511050120_Remove_IdProductLower_From_Product")]
    public class Remove_IdProductLower_From_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The index goes first, since it is built on the column that is dropped next.
            migrationBuilder.DropIndex("IX_Ralvibex_Product_IdProductLower", "Ralvibex_Product", "Dbo");

            migrationBuilder.DropColumn("IdProductLower", "Ralvibex_Product", "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>("IdProductLower", "Ralvibex_Product", "nvarchar(100)", maxLength: 100, schema: "Dbo", nullable: true);
            // This must follow the AddColumn call, because the index covers that column.
            migrationBuilder.CreateIndex("IX_Ralvibex_Product_IdProductLower", "Ralvibex_Product", "IdProductLower", "Dbo");
        }
    }
}
