/*
 * An Entity Framework Core migration for Acc_ModelContext that adds a nullable string column
 * InvoiceSeries to Dbo.Acc_TaxOrderLog, and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using JallaLio.Model;

#nullable disable
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240709131251_Add_InvoiceSeries_to_TaxOrderLog")]
    public partial class Add_InvoiceSeries_to_TaxOrderLog : Migration
    {
        /// <summary>
        /// Because the column is nullable, existing rows receive NULL and no default value is
        /// needed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "InvoiceSeries",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back removes the column, so any values stored in it are lost.
            migrationBuilder.DropColumn(
                name: "InvoiceSeries",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");
        }
    }
}
