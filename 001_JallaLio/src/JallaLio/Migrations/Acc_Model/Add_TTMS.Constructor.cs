/*
 * Declares an empty public parameterless constructor for this partial EF Core migration class.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_TTMS : Migration
    {
        public Add_TTMS() { }
    }
}
