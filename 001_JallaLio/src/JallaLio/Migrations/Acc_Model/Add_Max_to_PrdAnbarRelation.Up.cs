using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_Max_to_PrdAnbarRelation : Migration
    {
        /// <summary>
        /// Adds Max to Acc_PrdAnbarRelation as a required decimal(18, 3), the shape
        /// Fix_Min_in_PrdAnbarRelation later alters to nullable; existing rows get 0.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<decimal>(
                name: "Max",
                table: "Acc_PrdAnbarRelation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Max",
                table: "Acc_PrdAnbarRelation",
                schema: "Dbo");
        }
    }
}
