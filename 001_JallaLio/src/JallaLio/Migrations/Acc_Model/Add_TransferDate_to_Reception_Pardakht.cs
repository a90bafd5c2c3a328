/*
 * Adds a nullable datetime TransferDate column to the Acc_Reception and Acc_Pardakht tables in the
 * Dbo schema, and Down drops both again; the attributes tie it to Acc_ModelContext and place it in
 * migration order by its id.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220316101145_Add_TransferDate_to_Reception_Pardakht")]
    public partial class Add_TransferDate_to_Reception_Pardakht : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows simply get NULL and no default value
            // is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "TransferDate",
                table: "Acc_Reception",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "TransferDate",
                table: "Acc_Pardakht",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
        }

        /// <summary>
        /// Dropping the columns discards any transfer dates stored since Up ran.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TransferDate",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TransferDate",
                table: "Acc_Pardakht",
                schema: "Dbo");
        }
    }
}
