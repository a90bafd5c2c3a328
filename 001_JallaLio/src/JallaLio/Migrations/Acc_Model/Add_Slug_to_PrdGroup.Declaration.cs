using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_Slug_to_PrdGroup : Migration
    {
    }
}
