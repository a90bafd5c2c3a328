/*
 * EF Core migration that adds a nullable text column named MetaData to the Acc_Reception and
 * Acc_Pardakht tables in the Dbo schema, and drops both columns again on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20231221105146_Add_MetaData_to_Khazane")]
    public partial class Add_MetaData_to_Khazane : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable and has no default, so rows already in Acc_Reception get
            // null.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Reception",
                nullable: true);

            // The same column is added to Acc_Pardakht.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Pardakht",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values stored in this column.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Reception");

            // This mirrors the second add, so both tables lose the column.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Pardakht");
        }
    }
}
