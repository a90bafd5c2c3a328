/*
 * Adds four columns to Acc_CallingLog and an index on Acc_TafsilNumbers.OriginalNumber, then
 * backfills existing rows with raw SQL. Durations come first, then phone numbers are cut to their
 * last 10 characters, converted to numeric columns through dbo.STRING2INT if that function exists,
 * and finally used to match each log row to a TafsilGuid. Down removes the index and the four
 * columns but leaves the shortened number strings as they are.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20260328125434_AddDurationAndTafsilGuidAndCalcedCalleridNumberInCallingLog")]
    public partial class AddDurationAndTafsilGuidAndCalcedCalleridNumberInCallingLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<long>(
                name: "CalcedCallerIdNumber",
                schema: "Dbo",
                table: "Acc_CallingLog",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "CalcedDialedNumber",
                schema: "Dbo",
                table: "Acc_CallingLog",
                nullable: true);

            // Non-nullable with default 0, so every existing row holds 0 until the Duration update
            // below runs.
            migrationBuilder.AddColumn<short>(
                name: "Duration",
                schema: "Dbo",
                table: "Acc_CallingLog",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_CallingLog",
                nullable: true);

            // Created before the SQL updates so the OriginalNumber joins further down can use it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TafsilNumber_OriginalNumber",
                schema: "Dbo",
                table: "Acc_TafsilNumbers",
                column: "OriginalNumber");

            // Duration is in seconds and is set only when both timestamps exist and the gap is at
            // most 18000 seconds, which fits in a short. For example, pick-up at 10:00:00 and
            // hang-up at 10:02:30 gives 150. Missing or longer gaps stay 0.
            migrationBuilder.Sql("update Acc_CallingLog set duration= DATEDIFF(SECOND, PickUpDateM, HangUpDateM) where PickUpDateM IS NOT NULL AND HangUpDateM IS NOT NULL and DATEDIFF(SECOND, PickUpDateM, HangUpDateM)<=18000");
            // Keeps only the last 10 characters, so a 12-character number loses its first two.
            // This runs before the STRING2INT conversion so the numeric columns come from the
            // shortened strings.
            migrationBuilder.Sql("update Acc_CallingLog set CallerIdNumber =right(CallerIdNumber,10) where len(CallerIdNumber)>10");
            migrationBuilder.Sql("update Acc_CallingLog set DialedNumber =right(DialedNumber,10) where len(DialedNumber)>10");
            // If STRING2INT does not exist, the Calced columns stay null and none of the
            // TafsilGuid joins below match.
            migrationBuilder.Sql("IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[STRING2INT]')) update Acc_CallingLog set CalcedCallerIdNumber= dbo.STRING2INT(CallerIdNumber)");
            migrationBuilder.Sql("IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[STRING2INT]')) update Acc_CallingLog set CalcedDialedNumber= dbo.STRING2INT(DialedNumber)");
            
            // Clears every value so that the ordered passes below decide each row's match.
            migrationBuilder.Sql("update Acc_CallingLog set tafsilGuid =null");
            // Each pass fills only rows that are still null, so the first match wins. The order is
            // caller on CalcedNumber, then caller on OriginalNumber, then the dialed number in the
            // same two ways. The >0 test excludes null and zero values.
            migrationBuilder.Sql("update c set tafsilGuid=t.TafsilGuid from Acc_CallingLog as c inner join Acc_TafsilNumbers as t on t.CalcedNumber=c.CalcedCallerIdNumber where c.tafsilGuid is null and c.CalcedCallerIdNumber>0");
            migrationBuilder.Sql("update c set tafsilGuid=t.TafsilGuid from Acc_CallingLog as c inner join Acc_TafsilNumbers as t on t.OriginalNumber=c.CalcedCallerIdNumber where c.tafsilGuid is null and c.CalcedCallerIdNumber>0");
            migrationBuilder.Sql("update c set tafsilGuid=t.TafsilGuid from Acc_CallingLog as c inner join Acc_TafsilNumbers as t on t.CalcedNumber=c.CalcedDialedNumber where c.tafsilGuid is null and c.CalcedDialedNumber>0");
            migrationBuilder.Sql("update c set tafsilGuid=t.TafsilGuid from Acc_CallingLog as c inner join Acc_TafsilNumbers as t on t.OriginalNumber=c.CalcedDialedNumber where c.tafsilGuid is null and c.CalcedDialedNumber>0");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilNumber_OriginalNumber",
                schema: "Dbo",
                table: "Acc_TafsilNumbers");

            migrationBuilder.DropColumn(
                name: "CalcedCallerIdNumber",
                schema: "Dbo",
                table: "Acc_CallingLog");

            migrationBuilder.DropColumn(
                name: "CalcedDialedNumber",
                schema: "Dbo",
                table: "Acc_CallingLog");

            migrationBuilder.DropColumn(
                name: "Duration",
                schema: "Dbo",
                table: "Acc_CallingLog");

            migrationBuilder.DropColumn(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_CallingLog");
        }
    }
}
