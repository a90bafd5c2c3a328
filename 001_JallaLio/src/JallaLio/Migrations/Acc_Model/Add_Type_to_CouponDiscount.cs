using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240720092336_Add_Type_to_CouponDiscount")]
    public partial class Add_Type_to_CouponDiscount : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "BaseOnGardesh",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Acc_CouponDiscount",
                maxLength: 500,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_CouponDiscount",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            migrationBuilder.AddColumn<bool>(
                name: "BaseOnGardesh",
                table: "Acc_CouponDiscountDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Acc_CouponDiscount",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 500,
                oldNullable: true);
        }
    }
}
