using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20210523063236_Remove_IsDisposed_From_Database")]
public partial class Remove_IsDisposed_From_Database : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "IsDisposed",
            table: "Acc_UserAcc",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "IsDisposed",
            table: "Acc_Order",
            schema: "Dbo");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.AddColumn<bool>(
            name: "IsDisposed",
            table: "Acc_UserAcc",
            type: "bit",
            nullable: false,
            schema: "Dbo",
            defaultValue: false);

        migrationBuilder.AddColumn<bool>(
            name: "IsDisposed",
            table: "Acc_Order",
            type: "bit",
            nullable: false,
            schema: "Dbo",
            defaultValue: false);
    }
}
