/*
 * EF Core migration that adds a required datetime InsertDate column to Dbo.Acc_TaxOrderLog and
 * removes it on rollback.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231120094835_Add_InsertDate_to_TaxOrderLog")]
    public partial class Add_InsertDate_to_TaxOrderLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The getdate() default gives rows already in the table the server's current time,
            // which a non-nullable column needs when it is added to a populated table.
            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                table: "Acc_TaxOrderLog",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "getdate()");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored InsertDate value.
            migrationBuilder.DropColumn(
                name: "InsertDate",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");
        }
    }
}
