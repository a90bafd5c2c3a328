/*
 * Adds a nullable Reserve text column of at most 500 characters to the Dbo.Acc_Resid table, and
 * removes it on rollback.
 */
#pragma warning disable CS1591
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;
namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230823091047_Add_Reserve_to_Resid")]
    public class Add_Reserve_to_Resid : Microsoft.EntityFrameworkCore.Migrations.Migration {
        /// <summary>
        /// Existing rows get null, so no backfill is needed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder) => migrationBuilder.AddColumn<string>("Reserve", "Acc_Resid", nullable: true, maxLength: 500, defaultValue: null, schema: "Dbo");
        /// <summary>
        /// Rolling back discards any values stored in Reserve.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder) => migrationBuilder.DropColumn("Reserve", "Acc_Resid", "Dbo");
    }
}
