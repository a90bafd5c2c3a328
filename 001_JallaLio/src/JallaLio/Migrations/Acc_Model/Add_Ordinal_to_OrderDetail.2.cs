using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220105073251_Add_Ordinal_to_OrderDetail")]
    public partial class Add_Ordinal_to_OrderDetail : Migration
    {
    }
}
