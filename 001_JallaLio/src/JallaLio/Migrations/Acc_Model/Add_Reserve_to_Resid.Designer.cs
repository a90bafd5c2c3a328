using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]

    [Migration("20230823091047_Add_Reserve_to_Resid")]
    /// <inheritdoc />
    public partial class Add_Reserve_to_Resid : Migration
    {
    }
}
