/*
 * Entity Framework Core migration for Acc_ModelContext that adds a PhoneNumbers text column to the
 * Dbo.Acc_Customer table in Up and removes it again in Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Acc_ModelContext))]
    [Migration("20231011072134_Add_Numbers_to_Customer")]
    public partial class Add_Numbers_to_Customer : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {


            // Nullable, so existing customer rows take null and need no default value.
            migrationBuilder.AddColumn<string>(
                name: "PhoneNumbers",
                schema: "Dbo",
                table: "Acc_Customer",
                nullable: true);
        }



        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Must name the same schema, table and column as Up; any stored numbers are lost.
            migrationBuilder.DropColumn(
                name: "PhoneNumbers",
                schema: "Dbo",
                table: "Acc_Customer");
        }

    }
}
