using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220607141657_Fix_ViewCheckSh_Status")]
    public partial class Fix_ViewCheckSh_Status : Migration
    {
    }
}
