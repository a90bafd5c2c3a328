/*
 * Declares EF Core migration classes whose Up and Down bodies are empty, so applying or reverting
 * any of them issues no SQL against the database. The migrations runner still treats each one as a
 * step in this context's history. It applies Up and records each step as applied, and it calls
 * Down when rolling back past that step.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    // The steps of the Ralvibex_ history whose files hold no Up()/Down(): each keeps the id of the
    // Acc_ schema step of the same name and, like Add_ShippingMark here, changes nothing in the
    // Ralvibex_ tables.

    public partial class Add_Evaluation : Migration
    {
        /// <summary>
        /// Up runs when this step is applied. The empty body queues no operations, yet the runner
        /// still records the step as applied, so the chain of applied steps stays unbroken.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Overriding Down, even with an empty body, lets a rollback pass through this step with
        /// nothing to undo. The base Migration.Down throws instead.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_FullTextWords_Temp : Migration
    {
        /// <summary>
        /// A database that has already recorded this step never runs Up again, so code added here
        /// reaches only databases that have not applied it yet.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Down runs only when the target of a rollback is a step ordered before this one.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_IntroductionMethodGuid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_OrderStatusLog : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Relation_Between_CallingLog_and_CallingLine : Migration
    {
        /// <summary>
        /// Like the other steps in this group, the empty Up adds no foreign key or column to the
        /// Ralvibex_ tables.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Relation_For_Indexes : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Slug_to_ProductAttribute : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_StatusId_to_CashierLog : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Fix_Operation_ServerStatus_Index : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Implement_PlacementOrderRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Make_CoGuid_ExGuid_Nullable_in_CallingLog : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Remove_GroupGuid_from_Product : Migration
    {
        /// <summary>
        /// An empty Up here drops nothing, so the Ralvibex_ tables keep whatever columns they had
        /// before this step.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Remove_Id_From_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class addIndexOverOrderAndReceptionTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
