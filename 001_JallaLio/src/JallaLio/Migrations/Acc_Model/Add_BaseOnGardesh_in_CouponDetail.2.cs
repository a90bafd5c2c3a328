using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;


#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240618134254_Add_BaseOnGardesh_in_CouponDetail")]
    public partial class Add_BaseOnGardesh_in_CouponDetail : Migration
    {
    }
}
