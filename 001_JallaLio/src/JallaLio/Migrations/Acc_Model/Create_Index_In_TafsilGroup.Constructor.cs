/*
 * Gives this partial Entity Framework Core migration class an empty public parameterless
 * constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Create_Index_In_TafsilGroup : Migration
    {
        public Create_Index_In_TafsilGroup()
        {
        }
    }
}
