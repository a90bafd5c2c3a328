using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250611074706_Add_UserCount_to_Coupon")]
    public partial class Add_UserCount_to_Coupon : Migration
    {
    }
}
