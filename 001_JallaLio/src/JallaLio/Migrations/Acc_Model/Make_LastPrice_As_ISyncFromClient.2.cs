using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210522062553_Make_LastPrice_As_ISyncFromClient")]
    public partial class Make_LastPrice_As_ISyncFromClient : Migration
    {
    }
}
