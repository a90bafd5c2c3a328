/*
 * Applying this migration replaces the insert trigger on Chk_Installments so that each insert
 * copies the inserted row's TotCredit into sum_inst of the Chk row with the same IdCheck. Down is
 * empty, so rolling back leaves the recreated trigger in place.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240813133609_Fix_Installments")]
    public partial class Fix_Installments : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each statement goes through exec so it runs as its own batch, because SQL Server
            // requires CREATE TRIGGER to be the first statement in its batch.
            migrationBuilder.Sql(@"
                exec ('DROP TRIGGER [dbo].[old_insert_Chk_Installments]');
                exec ('CREATE OR ALTER TRIGGER [dbo].[old_insert_Chk_Installments] ON [dbo].[Chk_Installments] AFTER INSERT NOT FOR REPLICATION AS BEGIN Update C SET C.sum_inst=I.TotCredit from inserted I,dbo.Chk C where I.IdCheck=C.IdCheck end');
            ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            
        }
    }
}
