#pragma warning disable IDE1006
#pragma warning disable 1591

using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Ordinal_To_TafsilNumbers : Migration
    {
    }
}
