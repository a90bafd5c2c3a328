/*
 * Adds a nullable datetime column SendToServerDate to the Dbo.Acc_Product table through Entity
 * Framework Core, and Down removes it again so the migration can be rolled back.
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
    [Migration("20230215151534_Add_SendToServerDate_to_Product")]
    public partial class Add_SendToServerDate_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows receive NULL and no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "SendToServerDate",
                schema: "Dbo",
                table: "Acc_Product",
                type: "datetime",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any dates stored in it.
            migrationBuilder.DropColumn(
                name: "SendToServerDate",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
