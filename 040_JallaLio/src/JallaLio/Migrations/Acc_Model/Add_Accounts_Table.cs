/*
 * An Entity Framework Core migration for Acc_ModelContext that creates the SQL Server table
 * Accounts in Up and removes it in Down. The EF migrations runner calls these methods, not
 * application code. The DbContext attribute binds the migration to that context. The Migration
 * attribute's identifier sets its place in the ordered list of migrations for the context, so the
 * runner applies Up when moving forward past it and Down when rolling back below it. Down undoes
 * everything Up does, so the two must stay in step if either is edited.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230219082628_Add_Accounts_Table")]
    public partial class Add_Accounts_Table : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column nullability follows the model's property types. The int, bigint, bit and
            // float columns are NOT NULL, so every insert stores a value: a property never set is
            // written as its CLR default, such as 0 or false. Every string column is nullable
            // nvarchar(max), and SQL Server cannot use nvarchar(max) as an index key column, so
            // indexing AccNo or Sname later needs a length-limited type first. The DateTime
            // columns are nullable datetime2, which holds only date and time with no offset. The
            // float columns are SQL Server's 8-byte float, matching C# double, so amounts are
            // stored as binary floating point. Identity "1, 1" means seed 1, increment 1: the
            // first inserted row gets Id 1 and the next gets Id 2. SQL Server does not reuse
            // identity values consumed by failed or rolled-back inserts, so Ids can have gaps.
            // Editing these definitions has no effect on a database where this migration is
            // already recorded as applied; a schema change there goes in a new migration.
            migrationBuilder.CreateTable(
                name: "Accounts",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AccNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccBr = table.Column<int>(type: "int", nullable: false),
                    AccLedg = table.Column<int>(type: "int", nullable: false),
                    AccGrp = table.Column<int>(type: "int", nullable: false),
                    AccCatg = table.Column<int>(type: "int", nullable: false),
                    AccSubNo = table.Column<int>(type: "int", nullable: false),
                    Sname = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccAdd = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CtryCode = table.Column<int>(type: "int", nullable: false),
                    StateCode = table.Column<int>(type: "int", nullable: false),
                    CityCode = table.Column<int>(type: "int", nullable: false),
                    ZoneCode = table.Column<int>(type: "int", nullable: false),
                    AreaCode = table.Column<int>(type: "int", nullable: false),
                    PostCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccMobile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccPh = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccFaxNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccEmailId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccOprByr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccContPer = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccPayTerm = table.Column<int>(type: "int", nullable: false),
                    AccRoute = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccBook = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PayMode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccRank = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccStatus = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AcCurBalFlg = table.Column<bool>(type: "bit", nullable: false),
                    AccCurBalType = table.Column<long>(type: "bigint", nullable: false),
                    AccCurBalDt = table.Column<DateTime>(type: "datetime2", nullable: true),
                    AccCurBalAmt = table.Column<double>(type: "float", nullable: false),
                    AccOpBalFlg = table.Column<bool>(type: "bit", nullable: false),
                    AccOpBalType = table.Column<long>(type: "bigint", nullable: false),
                    AccOpBalDt = table.Column<DateTime>(type: "datetime2", nullable: true),
                    AccOpBalAmt = table.Column<double>(type: "float", nullable: false),
                    AccCrLimit = table.Column<int>(type: "int", nullable: false),
                    AccRoundOff = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccService = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccFrtOn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccMotorType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccDelyType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BookingOff = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BookingBr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DelyOwnOff = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrginOwnOff = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LocalBr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MotorFlg = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AdvFlg = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AdvOrGrcMin = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BonusFlg = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BonusType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BonusPer = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BonusMin = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BonusNoOfGrcTrans = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BonusNoOfSmsTrans = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LastTrnNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LastTrnSeqNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FirstEntDt = table.Column<DateTime>(type: "datetime2", nullable: true),
                    LastModDt = table.Column<DateTime>(type: "datetime2", nullable: true),
                    CountryName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StateName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CityName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ZoneName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AreaName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccTBal = table.Column<double>(type: "float", nullable: false),
                    AccTNoOfCns = table.Column<int>(type: "int", nullable: false),
                    TOrigPkUpChg = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TDestnDelChg = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CnoteChg = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TReceiptLimit = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OpLocalBr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BillingAc = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DispatchInst = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DeliveryInst = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AddInfo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TSrc = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // Id is the only key and the only constraint on the table, and SQL Server
                    // makes the primary key clustered by default. No unique constraint or index
                    // covers AccNo or any other column, so duplicate account numbers are not
                    // rejected at the database level. Any such rule would have to be enforced by
                    // the code that writes rows. The code-like int columns, such as CtryCode,
                    // StateCode, CityCode, ZoneCode and AreaCode, have no foreign keys, so the
                    // database accepts any integer in them, including 0. The name columns stored
                    // beside them, such as CountryName and CityName, are not tied to those codes
                    // and are not kept consistent with them by the database.
                    table.PrimaryKey("PK_Accounts", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every row along with the schema, so rolling back past
            // this migration destroys all account data with no copy kept. This is also the only
            // step in Down: it reverses the single CreateTable in Up and touches no other table.
            migrationBuilder.DropTable(
                name: "Accounts");
        }
    }
}
