using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20240221055538_AddTicketGuidInCallingLogDetail")]
    public partial class AddTicketGuidInCallingLogDetail : Migration
    {
        /// <summary>
        /// Existing TicketGuid values in Ralvibex_CallingLog are dropped, not copied into the
        /// detail table, so applying this loses them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TicketGuid",
                table: "Ralvibex_CallingLog",
                schema: "Dbo");

            // Added as nullable, so existing detail rows need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "TicketGuid",
                table: "Ralvibex_CallingLogDetail",
                nullable: true,
                schema: "Dbo");
        }

        /// <summary>
        /// Reverting restores the column on Ralvibex_CallingLog but empty, and any TicketGuid
        /// values on detail rows are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TicketGuid",
                table: "Ralvibex_CallingLogDetail",
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "TicketGuid",
                table: "Ralvibex_CallingLog",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");
        }
    }
}
