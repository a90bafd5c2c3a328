using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250205062105_Add_MappId_to_Product")]
    public partial class Add_MappId_to_Product : Migration
    {
        public Add_MappId_to_Product()
        {
        }
    }
}
