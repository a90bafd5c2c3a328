using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260415110607_Make_TafsilGuid_As_Nullable_in_TempBarcodePrint")]
    public partial class Make_TafsilGuid_As_Nullable_in_TempBarcodePrint : Migration
    {
    }
}
