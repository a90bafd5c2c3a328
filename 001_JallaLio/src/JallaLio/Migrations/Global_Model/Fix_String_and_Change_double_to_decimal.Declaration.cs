using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Global_Model
{
    /// <inheritdoc />
    public partial class Fix_String_and_Change_double_to_decimal : Migration
    {
    }
}
