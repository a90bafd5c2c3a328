/*
 * Adds a non-unique index on StimulQuery.RefrencedId in the Dbo schema, with Guid as a SQL Server
 * included column, and drops it again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260525120009_Add_Index_to_StimulQuery")]
    public partial class Add_Index_to_StimulQuery : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Duplicate RefrencedId values stay allowed. The Include annotation stores Guid in the
            // index leaves, so lookups by RefrencedId can read Guid without touching the table.
            migrationBuilder.CreateIndex(
                name: "IX_StimulQuery_RefrencedId",
                schema: "Dbo",
                table: "StimulQuery",
                column: "RefrencedId",
                unique: false).Annotation("SqlServer:Include", new[] { "Guid" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Name, schema and table must match Up exactly, or rollback fails.
            migrationBuilder.DropIndex(
                name: "IX_StimulQuery_RefrencedId",
                schema: "Dbo",
                table: "StimulQuery");
        }
    }
}
