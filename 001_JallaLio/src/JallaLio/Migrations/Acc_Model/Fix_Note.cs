/*
 * EF Core migration that makes the EntityType and EntityGuid columns of Dbo.Acc_Note nullable,
 * then clears both columns on rows matched by a fixed EntityGuid value. Down makes both columns
 * required again.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// The context attribute binds this migration to Acc_ModelContext, and the id string sets its
    /// place in that context's migration order.
    /// </summary>
    [DbContextAttribute(typeof(Acc_ModelContext))]
    [Migration("20220723094508_Fix_Note")]
    public class Fix_Note : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<short>(
                name: "EntityType",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(short),
                oldType: "smallint");

            migrationBuilder.AlterColumn<Guid>(
                name: "EntityGuid",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
            // This must run after both AlterColumn calls, since writing null is rejected while the
            // columns are still non-nullable.
            migrationBuilder.Sql("Update Acc_Note Set EntityGuid=null , EntityType=null Where EntityGuid='00000000-0000-0000-0000-000000000000'");
        }

        /// <summary>
        /// This reverses only the column definitions and writes no values back into rows cleared by
        /// Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<short>(
                name: "EntityType",
                table: "Acc_Note",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(short),
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "EntityGuid",
                table: "Acc_Note",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
