using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Global_Model
{
    public partial class Add_Task_and_Sarnakh : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Global_SarNakhCashierRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_SarNakhLocation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_SarNakhNumbers",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_TaskCashierRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_TaskFileRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_SarNakh",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_Task",
                schema: "Dbo");
        }
    }
}
