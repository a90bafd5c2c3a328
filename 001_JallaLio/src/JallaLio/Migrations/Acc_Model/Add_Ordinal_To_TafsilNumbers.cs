/*
 * Adds a required Ordinal column to Acc_TafsilNumbers and fills existing rows with a rank per
 * TafsilGuid; Down removes it.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240922090805_Add_Ordinal_To_TafsilNumbers")]
    public partial class Add_Ordinal_To_TafsilNumbers : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // The default of 0 lets a non-null column be added to a table that already has rows,
            // before the update below sets real values.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                table: "Acc_TafsilNumbers",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // Rows sharing a TafsilGuid are ranked in newId() order, so three numbers for one
            // TafsilGuid get 1, 2 and 3 in no fixed sequence; getdate() has one value per
            // statement and splits no partition.
            migrationBuilder.Sql(@"update Acc_TafsilNumbers
set Ordinal=Temp.Rank 
from Acc_TafsilNumbers
inner join 
(
	select    TafsilGuid
			, OriginalNumber
			, RANK() over (partition by TafsilGuid,getdate() order by newId()) As Rank 
	from Acc_TafsilNumbers
) As Temp on Temp.TafsilGuid=Acc_TafsilNumbers.TafsilGuid 
			 and Temp.OriginalNumber=Acc_TafsilNumbers.OriginalNumber");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored ordinal.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                table: "Acc_TafsilNumbers",
                schema: "Dbo");
        }
    }
}
