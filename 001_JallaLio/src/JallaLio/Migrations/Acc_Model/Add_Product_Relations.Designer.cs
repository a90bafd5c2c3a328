using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220626055536_Add_Product_Relations")]
    public partial class Add_Product_Relations : Migration
    {
        /// <summary>
        /// EF Core orders migrations by the id in the Migration attribute; the DbContext attribute
        /// ties it to Acc_ModelContext.
        /// </summary>
        public Add_Product_Relations()
        {
        }
    }
}
