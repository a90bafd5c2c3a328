/*
 * Adds a required decimal Price column, with three decimal places, to the two cheque operation
 * tables and fills it from the related cheque rows. Down removes both columns again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240513053235_Add_Price_to_ChequeOperation")]
    public partial class Add_Price_to_ChequeOperation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // Because the column is non-nullable, the default of 0 gives existing rows a value
            // when the column is added.
            migrationBuilder.AddColumn<decimal>(
                name: "Price",
                table: "Acc_ChequeShOperation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0.0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Price",
                table: "Acc_ChequeMOperation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0.0m);


            // These updates run after both AddColumn calls so that Price already exists. Operation
            // rows with no matching cheque Guid keep the default 0.
            migrationBuilder.Sql("update Acc_ChequeMOperation set Price=Acc_ReceptionCheck.Price from Acc_ChequeMOperation " +
                "inner join Acc_ReceptionCheck on Acc_ReceptionCheck.Guid=Acc_ChequeMOperation.GuidCheque");
            migrationBuilder.Sql("update Acc_ChequeShOperation set Price=Acc_PardakhtCheckSh.Price from Acc_ChequeShOperation " +
                "inner join Acc_PardakhtCheckSh on Acc_PardakhtCheckSh.Guid=Acc_ChequeShOperation.ChequeGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the columns, and the prices copied in by Up are lost.
            migrationBuilder.DropColumn(
                name: "Price",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Price",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");
        }
    }
}
