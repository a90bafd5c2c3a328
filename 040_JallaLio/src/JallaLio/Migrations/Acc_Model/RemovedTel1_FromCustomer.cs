using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20210615080115_RemovedTel1_FromCustomer")]
    public partial class RemovedTel1_FromCustomer : Migration
    {
        /// <summary>
        /// انجام عملیات مورد نظر در بانک اطلاعاتی
        /// </summary>
        /// <param name="migrationBuilder"></param>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes every stored value in it; reverting with Down restores
            // only the column, not the data.
            migrationBuilder.DropColumn(
                name: "Tell1",
                table: "Acc_Customer",
                schema: "Dbo");
        }

        /// <summary>
        /// برگرداندن تغییرات به حالت قبل از اعمال تغییرات در بانک اطلاعاتی
        /// </summary>
        /// <param name="migrationBuilder"></param>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down recreates the column as nullable because existing customer rows have no value
            // to fill it; a non-nullable column would need a default.
            migrationBuilder.AddColumn<string>(
                name: "Tell1",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);
        }
    }
}
