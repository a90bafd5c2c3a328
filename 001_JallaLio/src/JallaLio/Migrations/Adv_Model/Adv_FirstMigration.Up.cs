/*
 * Builds the whole Adv_ part of the database in one pass. It makes sure the Dbo schema exists,
 * creates every Adv_ table in it, and then adds one index per foreign-key column. Every table is
 * keyed by a Guid column and has a required Modified column typed datetime. Tables that a foreign
 * key points at come first: Adv_State before Adv_City, and Adv_Visitor before Adv_Owner and
 * Adv_VisitorCity. This order matters because a foreign key can only name a table that already
 * exists. The indexes come last because each one needs its table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Adv_Model
{
    public partial class Adv_FirstMigration : Migration
    {
        /// <summary>
        /// Creates the Adv_ tables that Down() drops, as the Adv_ModelContext model maps them (this
        /// is the context's only migration, so its model is the one this step builds).
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // EnsureSchema creates Dbo only when it is absent, so this step also runs against a
            // database that already has the schema. Every CreateTable and CreateIndex below names
            // this schema explicitly, so none of these tables land in the connection's default
            // schema.
            migrationBuilder.EnsureSchema(name: "Dbo");

            // Price is decimal(18, 3), which allows at most 15 digits before the point and 3
            // after. The largest value is 999999999999999.999, and extra fractional digits are not
            // kept. Modified is typed datetime, which cannot hold DateTime.MinValue, so saving an
            // entity whose Modified was never set makes the insert fail. Name is capped at 200
            // characters. GroupGuid is required but has no foreign key, so the database accepts
            // any Guid in it.
            migrationBuilder.CreateTable(
                name: "Adv_Advertise",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Name = table.Column<string>(maxLength: 200, nullable: true),
                    GroupGuid = table.Column<Guid>(nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    IsPishNevis = table.Column<bool>(nullable: false),
                    ImageList = table.Column<string>(nullable: true),
                    TitleList = table.Column<string>(nullable: true),
                    ContentList = table.Column<string>(nullable: true),
                    DivatCategoryList = table.Column<string>(nullable: true),
                    SheypoorCategoryList = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    // The primary key is this table's only constraint. The Guid column has no
                    // database default, so each insert must supply the key value itself.
                    table.PrimaryKey("PK_Adv_Advertise", x => x.Guid);
                });

            // MasterVisitorGuid, SlaveVisitorGuid and LastUpdate are the only nullable non-string
            // columns in this table. Neither visitor column is a foreign key, so the database does
            // not check them. StatusCode and AdvType are smallint, which limits them to -32768
            // through 32767. Price uses the same decimal(18, 3) as Adv_Advertise, and DateM and
            // LastUpdate share Modified's datetime range.
            migrationBuilder.CreateTable(
                name: "Adv_AdvertiseLog",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Title = table.Column<string>(nullable: true),
                    Content = table.Column<string>(nullable: true),
                    SimCardNumber = table.Column<long>(nullable: false),
                    State = table.Column<string>(nullable: true),
                    City = table.Column<string>(nullable: true),
                    Region = table.Column<string>(nullable: true),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Category = table.Column<string>(nullable: true),
                    URL = table.Column<string>(nullable: true),
                    IP = table.Column<string>(nullable: true),
                    UpdateDesc = table.Column<string>(nullable: true),
                    VisitCount = table.Column<int>(nullable: false),
                    DateSh = table.Column<string>(nullable: true),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false),
                    Adv = table.Column<string>(nullable: true),
                    MasterVisitorGuid = table.Column<Guid>(nullable: true),
                    SlaveVisitorGuid = table.Column<Guid>(nullable: true),
                    StatusCode = table.Column<short>(nullable: false),
                    AdvType = table.Column<short>(nullable: false),
                    LastUpdate = table.Column<DateTime>(type: "datetime", nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_AdvertiseLog", x => x.Guid);
                });

            // Name is required and at most 50 characters, so an insert with a null or a
            // 51-character Name fails. ParentGuid is required but is not a foreign key, so any
            // Guid value is accepted there. Type is smallint.
            migrationBuilder.CreateTable(
                name: "Adv_Category",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Name = table.Column<string>(maxLength: 50, nullable: false),
                    ParentGuid = table.Column<Guid>(nullable: false),
                    Type = table.Column<short>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Category", x => x.Guid);
                });

            // Apart from the key and Modified, every column here is nullable text with no length
            // limit.
            migrationBuilder.CreateTable(
                name: "Adv_CategoryGroup",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Name = table.Column<string>(nullable: true),
                    DivarCategoryList = table.Column<string>(nullable: true),
                    SheypoorCategoryList = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_CategoryGroup", x => x.Guid);
                });

            // Number is nullable text here, unlike the bigint Number of Adv_SimCard and
            // Adv_Tokens, so the stored value keeps any leading zeros or symbols. IsUsed is
            // required, so every row carries an explicit true or false.
            migrationBuilder.CreateTable(
                name: "Adv_ChatNumbers",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Number = table.Column<string>(nullable: true),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false),
                    City = table.Column<string>(nullable: true),
                    Category = table.Column<string>(nullable: true),
                    IsUsed = table.Column<bool>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_ChatNumbers", x => x.Guid);
                });

            // Words is nullable here, whereas Words in Adv_TitleBlackList below is required.
            migrationBuilder.CreateTable(
                name: "Adv_ContentBlackList",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Words = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_ContentBlackList", x => x.Guid);
                });

            // Title is capped at 250 characters. ChatCount is int, and IsSendChat and Status are
            // required bools. ChatData, Description and ChatCityData are nullable unbounded text.
            migrationBuilder.CreateTable(
                name: "Adv_Department",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Title = table.Column<string>(maxLength: 250, nullable: true),
                    ChatData = table.Column<string>(nullable: true),
                    IsSendChat = table.Column<bool>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Description = table.Column<string>(nullable: true),
                    ChatCount = table.Column<int>(nullable: false),
                    ChatCityData = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Department", x => x.Guid);
                });

            // Each of the three level columns is nullable and capped at 50 characters.
            // DepartmentGuid is required but has no foreign key to Adv_Department, so deleting a
            // department leaves these rows in place.
            migrationBuilder.CreateTable(
                name: "Adv_DepartmentCategory",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    DepartmentGuid = table.Column<Guid>(nullable: false),
                    FirstLevel = table.Column<string>(maxLength: 50, nullable: true),
                    SecondLevel = table.Column<string>(maxLength: 50, nullable: true),
                    ThirdLevel = table.Column<string>(maxLength: 50, nullable: true),
                    Status = table.Column<bool>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_DepartmentCategory", x => x.Guid);
                });

            // This table holds only a key, Modified and a CityName of at most 200 characters. The
            // second table of the same shape is created further down. Neither table is linked to
            // Adv_City by a foreign key.
            migrationBuilder.CreateTable(
                name: "Adv_DivarCities",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    CityName = table.Column<string>(maxLength: 200, nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_DivarCities", x => x.Guid);
                });

            // GroupName is unbounded nullable text. ParentGuid is required but has no foreign key,
            // so the database does not check it.
            migrationBuilder.CreateTable(
                name: "Adv_Group",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    GroupName = table.Column<string>(nullable: true),
                    Status = table.Column<bool>(nullable: false),
                    ParentGuid = table.Column<Guid>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Group", x => x.Guid);
                });

            // CityGuid is required but, unlike StateGuid in Adv_City, it is not a foreign key. A
            // region row can therefore name a city Guid that has no Adv_City row.
            migrationBuilder.CreateTable(
                name: "Adv_Region",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    CityGuid = table.Column<Guid>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Type = table.Column<short>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Region", x => x.Guid);
                });

            // This table has the same three columns and the same 200-character CityName limit as
            // the CityName table above.
            migrationBuilder.CreateTable(
                name: "Adv_SheypoorCities",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    CityName = table.Column<string>(maxLength: 200, nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_SheypoorCities", x => x.Guid);
                });

            // All five datetime columns are required, so each must be set to a value within
            // datetime's range before saving. Number is bigint. OwnerGuid is required but has no
            // foreign key. UseCount is int, and the three bool flags are required.
            migrationBuilder.CreateTable(
                name: "Adv_SimCard",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    DivarModified = table.Column<DateTime>(type: "datetime", nullable: false),
                    SheypoorModified = table.Column<DateTime>(type: "datetime", nullable: false),
                    NextUseDivar = table.Column<DateTime>(type: "datetime", nullable: false),
                    NextUseSheypoor = table.Column<DateTime>(type: "datetime", nullable: false),
                    isSheypoorBlocked = table.Column<bool>(nullable: false),
                    isSendDivarAdv = table.Column<bool>(nullable: false),
                    isSendSheypoorAdv = table.Column<bool>(nullable: false),
                    Number = table.Column<long>(nullable: false),
                    OwnerGuid = table.Column<Guid>(nullable: false),
                    UseCount = table.Column<int>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Operator = table.Column<string>(nullable: true),
                    UserName = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_SimCard", x => x.Guid);
                });

            // This table is created before Adv_City because FK_Adv_City_Adv_State_StateGuid refers
            // to it. StateName is required, unbounded text.
            migrationBuilder.CreateTable(
                name: "Adv_State",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    StateName = table.Column<string>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_State", x => x.Guid);
                });

            // Words is required here, so an insert with a null Words fails, unlike
            // Adv_ContentBlackList.
            migrationBuilder.CreateTable(
                name: "Adv_TitleBlackList",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Words = table.Column<string>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_TitleBlackList", x => x.Guid);
                });

            // Number is bigint and Type is smallint. Nothing makes Number unique, so several token
            // rows can share one Number and Type.
            migrationBuilder.CreateTable(
                name: "Adv_Tokens",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Number = table.Column<long>(nullable: false),
                    Type = table.Column<short>(nullable: false),
                    Token = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Tokens", x => x.Guid);
                });

            // This table is created before Adv_Owner and Adv_VisitorCity, whose foreign keys point
            // at it. MasterCount and SlaveCount are smallint, so neither can exceed 32767.
            // DepartmentGuid is required but is not a foreign key.
            migrationBuilder.CreateTable(
                name: "Adv_Visitor",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    MasterCount = table.Column<short>(nullable: false),
                    SlaveCount = table.Column<short>(nullable: false),
                    IsAgent = table.Column<bool>(nullable: false),
                    AdvReplacement = table.Column<string>(nullable: true),
                    FullName = table.Column<string>(nullable: true),
                    Status = table.Column<bool>(nullable: false),
                    Enable_Status = table.Column<string>(nullable: true),
                    Phone = table.Column<string>(nullable: true),
                    DepartmentGuid = table.Column<Guid>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Visitor", x => x.Guid);
                });

            // This link table has its own Guid key but no foreign keys and no unique index. The
            // same VisitorGuid and AdvGuid pair can be stored twice, and the database checks
            // neither Guid.
            migrationBuilder.CreateTable(
                name: "Adv_VisitorAdv",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    VisitorGuid = table.Column<Guid>(nullable: false),
                    AdvGuid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_VisitorAdv", x => x.Guid);
                });

            // This table comes after Adv_State because its StateGuid foreign key needs that table
            // to exist. The four required is*City flags and the int Weight are plain columns.
            migrationBuilder.CreateTable(
                name: "Adv_City",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    CityName = table.Column<string>(nullable: false),
                    StateGuid = table.Column<Guid>(nullable: false),
                    Weight = table.Column<int>(nullable: false),
                    isDivarCity = table.Column<bool>(nullable: false),
                    isSheypoorCity = table.Column<bool>(nullable: false),
                    isNiazKadeCity = table.Column<bool>(nullable: false),
                    isNiazmandyHaCity = table.Column<bool>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_City", x => x.Guid);
                    // NoAction makes the database reject deleting an Adv_State row while any
                    // Adv_City row still names it. Those cities must be removed or pointed at
                    // another state first.
                    table.ForeignKey(
                        name: "FK_Adv_City_Adv_State_StateGuid",
                        column: x => x.StateGuid,
                        principalSchema: "Dbo",
                        principalTable: "Adv_State",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Name and Family are both required and capped at 50 characters. VisitorGuid is the
            // table's only foreign key.
            migrationBuilder.CreateTable(
                name: "Adv_Owner",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Name = table.Column<string>(maxLength: 50, nullable: false),
                    Family = table.Column<string>(maxLength: 50, nullable: false),
                    VisitorGuid = table.Column<Guid>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_Owner", x => x.Guid);
                    // Deleting an Adv_Visitor that an owner still names is refused because
                    // NoAction does not cascade. The owner row has to go or change its VisitorGuid
                    // first.
                    table.ForeignKey(
                        name: "FK_Adv_Owner_Adv_Visitor_VisitorGuid",
                        column: x => x.VisitorGuid,
                        principalSchema: "Dbo",
                        principalTable: "Adv_Visitor",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Both link columns are foreign keys, so each row must name an existing visitor and an
            // existing city. The separate Guid key still lets the same pair appear more than once.
            migrationBuilder.CreateTable(
                name: "Adv_VisitorCity",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    VisitorGuid = table.Column<Guid>(nullable: false),
                    CityGuid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adv_VisitorCity", x => x.Guid);
                    // A city that any link row still names cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Adv_VisitorCity_Adv_City_CityGuid",
                        column: x => x.CityGuid,
                        principalSchema: "Dbo",
                        principalTable: "Adv_City",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // A visitor can be named both here and in Adv_Owner. Deleting that visitor
                    // succeeds only after rows in both tables stop naming it.
                    table.ForeignKey(
                        name: "FK_Adv_VisitorCity_Adv_Visitor_VisitorGuid",
                        column: x => x.VisitorGuid,
                        principalSchema: "Dbo",
                        principalTable: "Adv_Visitor",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // These four statements add one non-unique index for each foreign-key column:
            // StateGuid, Owner.VisitorGuid, and both columns of Adv_VisitorCity. Joins on these
            // columns, and the reference checks run when a state, visitor or city is deleted, can
            // then seek instead of scanning. These are the only indexes this step creates.
            migrationBuilder.CreateIndex(
                name: "IX_Adv_City_StateGuid",
                schema: "Dbo",
                table: "Adv_City",
                column: "StateGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Adv_Owner_VisitorGuid",
                schema: "Dbo",
                table: "Adv_Owner",
                column: "VisitorGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Adv_VisitorCity_CityGuid",
                schema: "Dbo",
                table: "Adv_VisitorCity",
                column: "CityGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Adv_VisitorCity_VisitorGuid",
                schema: "Dbo",
                table: "Adv_VisitorCity",
                column: "VisitorGuid");
        }
    }
}
