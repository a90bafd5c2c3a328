using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221008130910_Made_PrdSerail_as_ISyncFromClient2Server")]
    public partial class Made_PrdSerail_as_ISyncFromClient2Server : Migration
    {
    }
}
