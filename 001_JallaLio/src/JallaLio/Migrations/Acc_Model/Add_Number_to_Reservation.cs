/*
 * EF Core migration that adds non-nullable int columns PeopleCount to Acc_ReservationDetail and
 * Number to Acc_Reservation, fills Number with distinct values, then puts a unique index on it.
 * Down undoes these steps in reverse order.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241021070851_Add_Number_to_Reservation")]
    public partial class Add_Number_to_Reservation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The positional arguments make the column non-nullable with default 0, so existing
            // detail rows read 0.
            migrationBuilder.AddColumn<int>("PeopleCount", "Acc_ReservationDetail", null, null, null, false, "Dbo", false, 0);

            // Every existing reservation gets 0 here. Creating the unique index next would fail on
            // two or more rows, hence the renumbering below.
            migrationBuilder.AddColumn<int>("Number", "Acc_Reservation", null, null, null, false, "Dbo", false, 0);

            // Give every existing reservation a distinct Number before the unique index is created.
            migrationBuilder.Sql("WITH r AS (SELECT [Number], ROW_NUMBER() OVER (ORDER BY (SELECT NULL)) AS rn FROM [Dbo].[Acc_Reservation]) UPDATE r SET [Number] = rn;");

            // Unique index over Number, which now holds a distinct value on every existing row.
            migrationBuilder.CreateIndex("IX_Acc_Reservation_Number", "Acc_Reservation", "Number", "Dbo", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index goes first so that it no longer depends on Number when that column is
            // dropped.
            migrationBuilder.DropIndex("IX_Acc_Reservation_Number", "Acc_Reservation", "Dbo");

            migrationBuilder.DropColumn("PeopleCount", "Acc_ReservationDetail", "Dbo");

            migrationBuilder.DropColumn("Number", "Acc_Reservation", "Dbo");
        }
    }
}
