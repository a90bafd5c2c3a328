namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220723094508_Fix_Note")]
    public partial class Fix_Note : Migration
    {
    }
}
