using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250714075304_Add_Max_to_PrdAnbarRelation")]
    /// <inheritdoc />
    public partial class Add_Max_to_PrdAnbarRelation : Migration
    {
    }
}
