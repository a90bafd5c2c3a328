/*
 * Entity Framework Core migration for the Acc_ModelContext that adds a nullable DepotGuid column
 * to Dbo.Acc_PrdSerialDetail in Up and drops it again in Down.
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
    [Migration("20260610131311_Add_DepotGuid_to_SerialDetail")]
    public partial class Add_DepotGuid_to_SerialDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table receive NULL and no default value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any DepotGuid values stored since Up ran are lost when the column is dropped.
            migrationBuilder.DropColumn(
                name: "DepotGuid",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail");
        }
    }
}
