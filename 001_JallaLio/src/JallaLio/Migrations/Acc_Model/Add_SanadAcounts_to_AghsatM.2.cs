using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240822062741_Add_SanadAcounts_to_AghsatM")]
    public partial class Add_SanadAcounts_to_AghsatM : Migration
    {
    }
}
