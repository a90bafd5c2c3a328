using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260418104612_Add_RealAccount_to_ViewSanadCover")]
    public partial class Add_RealAccount_to_ViewSanadCover : Migration
    {
    }
}
