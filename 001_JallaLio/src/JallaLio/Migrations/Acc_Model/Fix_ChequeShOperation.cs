/*
 * Schema migration that replaces the int Operation column of Dbo.Acc_ChequeShOperation with two
 * short columns, a required NewState and a nullable OldState; Down restores the single column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220517084716_Fix_ChequeShOperation")]
    public partial class Fix_ChequeShOperation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "Operation", table: "Acc_ChequeShOperation", schema: "Dbo");

            // The default of 0 lets this non-nullable column be added to a table that already
            // holds rows; each existing row gets 0.
            migrationBuilder.AddColumn<short>(name: "NewState", table: "Acc_ChequeShOperation", schema: "Dbo", nullable: false, defaultValue: (short)0);
            // Nullable with no default, so existing rows start as null.
            migrationBuilder.AddColumn<short>(name: "OldState", table: "Acc_ChequeShOperation", schema: "Dbo", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "NewState", table: "Acc_ChequeShOperation", schema: "Dbo");
            migrationBuilder.DropColumn(name: "OldState", table: "Acc_ChequeShOperation", schema: "Dbo");

            // Every existing row gets 0 here, because the state values were dropped just before.
            migrationBuilder.AddColumn<int>(name: "Operation", table: "Acc_ChequeShOperation", type: "int", schema: "Dbo", nullable: false, defaultValue: 0);
        }
    }
}
