/*
 * Entity Framework Core migration for Acc_ModelContext whose Up step adds a nullable bit column,
 * IsSpecial, to the Tafsil table.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230301112012_Add_IsSpecial_to_Tafsil")]
    public partial class Add_IsSpecial_to_Tafsil : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing Tafsil rows get NULL and need no default
            // value when it is added.
            migrationBuilder.AddColumn<bool>(
                name: "IsSpecial",
                table: "Tafsil",
                type: "bit",
                nullable: true);
        }
    }
}
