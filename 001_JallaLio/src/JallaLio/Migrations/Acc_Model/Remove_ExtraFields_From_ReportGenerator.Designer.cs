using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220205140727_Remove_ExtraFields_From_ReportGenerator")]
    public partial class Remove_ExtraFields_From_ReportGenerator : Migration
    {
    }
}
