namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
    using JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230111112552_Add_SanadArchives")]
    public partial class Add_SanadArchives : Migration
    {
    }
}
