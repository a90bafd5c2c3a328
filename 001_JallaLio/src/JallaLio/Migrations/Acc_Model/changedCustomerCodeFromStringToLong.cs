using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210515141529_changedCustomerCodeFromStringToLong")]
    public partial class changedCustomerCodeFromStringToLong : Migration
    {
    }
}
