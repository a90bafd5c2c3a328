using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20221119110010_Add_IntroductionMethodGuid")]
    public partial class Add_IntroductionMethodGuid : Migration {
    }
}
