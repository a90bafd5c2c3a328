/*
 * EF Core migration that lets the DefaultCusGroup column of Dbo.Acc_UserAcc hold nulls, then sets
 * the rows that match the literal in the SQL to null; Down makes the column required again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20211127084803_Make_Cusgroup_Nullable_in_UserAcc")]
    public partial class Make_Cusgroup_Nullable_in_UserAcc : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<Guid>(
                name: "DefaultCusGroup",
                table: "Acc_UserAcc",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
             // This has to run after AlterColumn, because writing null into the column only
             // succeeds once it accepts nulls.
             migrationBuilder.Sql(@"update Acc_UserAcc set DefaultCusGroup=null where DefaultCusGroup='00000000-0000-0000-0000-000000000000'");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This reverses only the column change; the data update from Up is not undone.
            migrationBuilder.AlterColumn<Guid>(
                name: "DefaultCusGroup",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
