using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211127084803_Make_Cusgroup_Nullable_in_UserAcc")]
    public partial class Make_Cusgroup_Nullable_in_UserAcc : Migration
    {
    }
}
