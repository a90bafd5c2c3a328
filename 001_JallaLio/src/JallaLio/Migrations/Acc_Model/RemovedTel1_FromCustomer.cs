/*
 * EF Core migration that drops the Tell1 column from Acc_Customer in the Dbo schema, and re-adds
 * it as a nullable string column when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210615080115_RemovedTel1_FromCustomer")]
    public partial class RemovedTel1_FromCustomer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes its stored values, so a later rollback cannot bring them
            // back.
            migrationBuilder.DropColumn("Tell1", "Acc_Customer", "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Recreates Tell1 as nullable nvarchar(max) in Dbo. Because it is nullable, existing
            // rows can take the restored column without a default value.
            migrationBuilder.AddColumn<string>("Tell1", "Acc_Customer", "nvarchar(max)", default, default, false, "Dbo", true, default , default, default, default, default);
        }

    }
}
