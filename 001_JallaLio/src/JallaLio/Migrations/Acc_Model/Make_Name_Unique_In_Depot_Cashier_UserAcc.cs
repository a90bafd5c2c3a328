using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210523052338_Make_Name_Unique_In_Depot_Cashier_UserAcc")]
    public partial class Make_Name_Unique_In_Depot_Cashier_UserAcc : Migration
    {
    }
}
