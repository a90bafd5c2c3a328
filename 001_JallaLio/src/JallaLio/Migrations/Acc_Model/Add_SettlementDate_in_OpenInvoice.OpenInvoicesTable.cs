/*
 * EF Core migration for Acc_ModelContext that adds a nullable SettlementDate column to
 * OpenInvoices on upgrade and drops it on rollback.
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
    [Migration("20241016072014_Add_SettlementDate_in_OpenInvoice")]
    public partial class Add_SettlementDate_in_OpenInvoice : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default value; the date store type keeps no time
            // of day.
            migrationBuilder.AddColumn<DateTime>(
                name: "SettlementDate",
                table: "OpenInvoices",
                type: "date",
                nullable: true);
        } 

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every settlement date stored since Up ran.
            migrationBuilder.DropColumn(
                name: "SettlementDate",
                table: "OpenInvoices");
        }
    }
}
