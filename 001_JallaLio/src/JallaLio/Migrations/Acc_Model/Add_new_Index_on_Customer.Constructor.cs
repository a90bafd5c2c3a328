/*
 * Gives this partial EF Core migration class an explicit, empty parameterless constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_new_Index_on_Customer : Migration
    {
        public Add_new_Index_on_Customer()
        {
        }
    }
}
