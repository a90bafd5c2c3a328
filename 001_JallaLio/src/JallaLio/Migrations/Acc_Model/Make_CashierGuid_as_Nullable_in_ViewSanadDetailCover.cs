using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221211061808_Make_CashierGuid_as_Nullable_in_ViewSanadDetailCover")]
    public partial class Make_CashierGuid_as_Nullable_in_ViewSanadDetailCover : Migration
    {
    }
}
