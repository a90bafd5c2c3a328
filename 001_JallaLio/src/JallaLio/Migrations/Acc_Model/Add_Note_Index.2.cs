using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240326084242_Add_Note_Index")]
    public partial class Add_Note_Index : Migration
    {
    }
}
