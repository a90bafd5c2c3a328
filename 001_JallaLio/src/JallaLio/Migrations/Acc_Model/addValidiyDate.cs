/*
 * Adds a nullable datetime ValidityDate column to the Dbo.Acc_Order table for Acc_ModelContext,
 * and removes it again when the migration is rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251122160603_addValidiyDate")]
    public partial class addValidiyDate : Migration
    {
        /// <summary>
        /// Because the column is nullable, existing order rows simply get NULL and no default value
        /// is needed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Add `ValidityDate` column to `Acc_Order` table
            migrationBuilder.AddColumn<DateTime>(
                schema: "Dbo",
                name: "ValidityDate",
                table: "Acc_Order",
                type: "datetime",
                nullable: true);
        }

        /// <summary>
        /// Rolling back drops the column, so any validity dates stored in it are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                schema: "Dbo",
                name: "ValidityDate",
                table: "Acc_Order");
        }
    }
}
