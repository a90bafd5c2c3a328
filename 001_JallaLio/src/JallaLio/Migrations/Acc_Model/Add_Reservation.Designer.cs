using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_Reservation : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Acc_ReservationDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Reservation",
                schema: "Dbo");
        }
    }
}
