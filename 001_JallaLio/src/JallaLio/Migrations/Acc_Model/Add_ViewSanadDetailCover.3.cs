using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221208114344_Add_ViewSanadDetailCover")]
    public partial class Add_ViewSanadDetailCover : Migration
    {
    }
}
