/*
 * Schema migration for the accounting context that removes two GUID columns from Dbo.Acc_Customer;
 * Up drops them and Down recreates them, so the pair must mirror each other in names, table and
 * schema.
 */
#nullable disable

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127072616_Remove_ExtraFields_From_Customer")]
    public partial class Remove_ExtraFields_From_Customer : Migration
    {
        /// <summary>
        /// Dropping the columns discards whatever values they held, and running Down afterwards
        /// cannot bring those values back.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "GlobaAreaGuid",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GlobaCityGuid",
                table: "Acc_Customer",
                schema: "Dbo");
        }

        /// <summary>
        /// The columns return as nullable uniqueidentifier with no default, so existing rows get
        /// null instead of failing the add.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "GlobaAreaGuid",
                table: "Acc_Customer",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "GlobaCityGuid",
                table: "Acc_Customer",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

        }
    }
}
