using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220413105821_Add_Relation_To_PrdSerail")]
    public partial class Add_Relation_To_PrdSerail : Migration
    {
    }
}
