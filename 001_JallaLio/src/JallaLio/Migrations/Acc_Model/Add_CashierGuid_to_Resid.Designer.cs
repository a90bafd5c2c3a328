using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221123093920_Add_CashierGuid_to_Resid")]
    public partial class Add_CashierGuid_to_Resid : Migration
    {
        public Add_CashierGuid_to_Resid()
        {
        }
    }
}
