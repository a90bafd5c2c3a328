#pragma warning disable 1591

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221123092758_Add_StatusId_to_Resid")]
    public partial class Add_StatusId_to_Resid : Migration
    {
    }
}
