using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127103715_Make_VisitorArea_as_Sync")]
    public partial class Make_VisitorArea_as_Sync : Migration
    {
    }
}
