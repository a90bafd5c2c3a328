using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230107060442_Add_WageGuid_to_PardakhtBank")]
    public partial class Add_WageGuid_to_PardakhtBank : Migration
    {
    }
}
