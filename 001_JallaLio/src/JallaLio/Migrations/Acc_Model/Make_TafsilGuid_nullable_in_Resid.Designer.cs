using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220108070818_Make_TafsilGuid_nullable_in_Resid")]
    public partial class Make_TafsilGuid_nullable_in_Resid : Migration
    {
    }
}
