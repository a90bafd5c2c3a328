/*
 * Registers an EF Core migration for Acc_ModelContext through its DbContext and Migration
 * attributes, so the migration identifier is recorded when applied, while its Up and Down bodies
 * add no schema operations.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230627133040_Add_Wage_to_Reception")]
    public partial class Add_Wage_to_Reception : Migration
    {
        /// <summary>
        /// EF Core creates migration instances through a parameterless constructor when it
        /// discovers them.
        /// </summary>
        public Add_Wage_to_Reception()
        {
        }

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
