/*
 * Declares an Entity Framework Core migration for Acc_ModelContext whose Up and Down bodies are
 * empty, so applying or reverting it changes no schema.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211106063857_Add_Sku_Slug_To_Product")]
    public partial class Add_Sku_Slug_To_Product : Migration
    {
        /// <summary>
        /// Applying it only records this migration in the history table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Reverting it only removes that history entry.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
