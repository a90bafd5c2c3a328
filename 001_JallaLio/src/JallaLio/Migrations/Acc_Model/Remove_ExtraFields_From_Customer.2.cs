using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127072616_Remove_ExtraFields_From_Customer")]
    public partial class Remove_ExtraFields_From_Customer : Migration
    {
    }
}
