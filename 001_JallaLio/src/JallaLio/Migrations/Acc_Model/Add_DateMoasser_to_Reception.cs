/*
 * EF Core migration against Acc_ModelContext: Up adds a nullable datetime column DateMoaser to
 * Dbo.Acc_Reception, and Down drops it to roll back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231104115413_Add_DateMoasser_to_Reception")]
    public partial class Add_DateMoasser_to_Reception : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default value and hold null until a date is
            // written.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateMoaser",
                schema: "Dbo",
                table: "Acc_Reception",
                type: "datetime",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removes the column Up added, discarding any dates stored in it.
            migrationBuilder.DropColumn(
                name: "DateMoaser",
                schema: "Dbo",
                table: "Acc_Reception");
        }
    }
}
