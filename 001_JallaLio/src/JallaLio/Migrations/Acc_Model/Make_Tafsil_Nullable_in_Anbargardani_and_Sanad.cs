using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Make_Tafsil_Nullable_in_Anbargardani_and_Sanad : Migration
    {
    }
}
