/*
 * EF Core migration for Acc_ModelContext that adds a nullable datetime column SendToServerDate to
 * Dbo.Acc_Product on upgrade and drops it on rollback.
 */
#pragma warning disable IDE1006
#pragma warning disable IDE0057
#pragma warning disable IDE0079

namespace JallaLio.Migrations.Acc_Model {
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using JallaLio.Model;

    #region snippet_Acc_Model
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230215151534_Add_SendToServerDate_to_Product")]
    public partial class Add_SendToServerDate_to_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Acc_Product rows get NULL and no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "SendToServerDate",
                table: "Acc_Product",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards the column along with any dates already stored in it.
            migrationBuilder.DropColumn(
                name: "SendToServerDate",
                table: "Acc_Product",
                schema: "Dbo");
        }
    }
    #endregion snippet_Acc_Model

}
