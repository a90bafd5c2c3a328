/*
 * Adds two nullable 64-bit integer columns, Id2From and Id2To, to the Dbo.Acc_SanadStatusReport
 * table; rolling back drops them again. The attributes bind this migration to Acc_ModelContext and
 * give it the identifier that EF Core uses to order it among that context's migrations.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240627135212_Add_Id2From_to_SanadStatusReport")]
    public partial class Add_Id2From_to_SanadStatusReport : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get NULL and need no default value.
            migrationBuilder.AddColumn<long>(
                name: "Id2From",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "Id2To",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: true);
        }

        /// <summary>
        /// Undoes Up; dropping the columns discards any values stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Id2From",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Id2To",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");
        }
    }
}
