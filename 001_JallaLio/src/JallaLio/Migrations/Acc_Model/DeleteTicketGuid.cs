/*
 * Replaces the TicketGuid column of Dbo.Acc_CallingLogDetail with a nullable Message text column
 * and a required StatusId short column. Down undoes that change on rollback.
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
    [Migration("20250805112907_DeleteTicketGuid")]
    public partial class DeleteTicketGuid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and rolling back does not bring them
            // back.
            migrationBuilder.DropColumn(
                name: "TicketGuid",
                table: "Acc_CallingLogDetail",
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "Message",
                table: "Acc_CallingLogDetail",
                nullable: true,
                schema: "Dbo");

            // Existing rows need a value for this non-nullable column, so each one gets 0 when the
            // column is added.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_CallingLogDetail",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Message",
                table: "Acc_CallingLogDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_CallingLogDetail",
                schema: "Dbo");

            // The column is re-added as nullable so that rows present at rollback can hold no
            // value, and each existing row starts with null.
            migrationBuilder.AddColumn<Guid>(
                name: "TicketGuid",
                table: "Acc_CallingLogDetail",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");
        }
    }
}
