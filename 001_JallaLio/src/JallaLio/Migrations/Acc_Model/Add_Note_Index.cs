/*
 * Adds a non-unique index on Acc_Note's EntityGuid and Status columns in the Dbo schema when
 * applied, and drops that same index when rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240326084242_Add_Note_Index")]
    public partial class Add_Note_Index : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // EntityGuid comes first, so the index also covers lookups filtered by EntityGuid
            // alone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Note_EntityGuid_Status",
                table: "Acc_Note",
                columns: new[] { "EntityGuid", "Status" },
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name, table and schema must match Up exactly, or the drop misses the index Up
            // created.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Note_EntityGuid_Status",
                table: "Acc_Note",
                schema: "Dbo");
        }
    }
}
