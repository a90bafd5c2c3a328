/*
 * Replaces three filtered SQL Server indexes on ServerStatus, one each on Acc_Reception,
 * Acc_Pardakht and Acc_Order in schema Dbo. Up narrows each filter from ServerStatus IN (0,3) to
 * rows that also have IsTemp='false' and Status='true', and Down restores the wider filter. Both
 * methods drop all three indexes before creating them again under the same names, and every index
 * carries Guid as an included column.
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
    [Migration("20260509111404_Fix_Operation_ServerStatus_Index")]
    public partial class Fix_Operation_ServerStatus_Index : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old index must be dropped first because the new one reuses its name on the same
            // table, and SQL Server rejects a second index with that name.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ServerStatus",
                table: "Acc_Order",
                schema: "Dbo");

            // Only rows matching the filter are stored: a row with ServerStatus 3, IsTemp 'false'
            // and Status 'true' is indexed, while the same row with IsTemp 'true' is left out.
            // Including Guid lets a query that reads Guid for these rows be answered from the
            // index alone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3) and IsTemp='false' and Status='true'")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3) and IsTemp='false' and Status='true'")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // A query on Acc_Order can use this index only when its WHERE clause implies the whole
            // filter, including the IsTemp and Status conditions.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ServerStatus",
                table: "Acc_Order",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3) and IsTemp='false' and Status='true'")
                .Annotation("SqlServer:Include", new[] { "Guid" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops the narrowed indexes that Up created so their names are free for the wider
            // ones below.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ServerStatus",
                table: "Acc_Order",
                schema: "Dbo");

            // The restored filter keeps rows with ServerStatus 0 or 3, whatever their IsTemp and
            // Status values.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ServerStatus",
                table: "Acc_Order",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });
        }
    }
}
