using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241028105618_Add_NegativeAmount_to_Depot")]
    public partial class Add_NegativeAmount_to_Depot : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<short>(
                name: "NegativeAmount",
                table: "Acc_Depot",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.Sql(@"Update Acc_Depot Set NegativeAmount=2, Modified=GetDate(), ServerStatus=0 Where Manfi='false'");
            migrationBuilder.Sql(@"Update Acc_Depot Set NegativeAmount=4, Modified=GetDate(), ServerStatus=0 Where Manfi='true'");

            migrationBuilder.DropColumn(
                name: "Manfi",
                table: "Acc_Depot",
                schema: "Dbo");
		}

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "NegativeAmount",
                table: "Acc_Depot",
                schema: "Dbo");
            migrationBuilder.AddColumn<bool>(
                name: "Manfi",
                table: "Acc_Depot",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }
    }
}
