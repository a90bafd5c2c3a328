using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Adv_Model
{
    [DbContext(typeof(Adv_ModelContext))]
    [Migration("20210408101648_Adv_FirstMigration")]
    public partial class Adv_FirstMigration : Migration
    {
    }
}
