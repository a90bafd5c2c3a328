using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210620101846_Fix_SanadDetail_And_Remove_SanadConnected")]
    public partial class Fix_SanadDetail_And_Remove_SanadConnected : Migration
    {
    }
}
