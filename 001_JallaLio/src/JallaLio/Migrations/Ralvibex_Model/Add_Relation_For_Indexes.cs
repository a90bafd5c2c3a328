using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Model.Ralvibex_ModelContext))]
    [Migration("20210510054539_Add_Relation_For_Indexes")]
    public partial class Add_Relation_For_Indexes : Migration
    {

    }

}
