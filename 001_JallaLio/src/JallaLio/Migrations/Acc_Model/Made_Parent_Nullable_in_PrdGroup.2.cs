using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Made_Parent_Nullable_in_PrdGroup : Migration
    {
    }
}
