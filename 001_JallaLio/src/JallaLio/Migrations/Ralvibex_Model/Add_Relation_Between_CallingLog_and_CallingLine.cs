using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Ralvibex_Model
{
	[Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(JallaLio.Model.Ralvibex_ModelContext))]
    [Migration("20210429045642_Add_Relation_Between_CallingLog_and_CallingLine")]
    public partial class Add_Relation_Between_CallingLog_and_CallingLine : Migration
    {
    }
}
