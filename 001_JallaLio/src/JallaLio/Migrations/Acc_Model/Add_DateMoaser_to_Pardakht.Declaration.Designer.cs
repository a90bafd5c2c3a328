#pragma warning disable
namespace JallaLio.Migrations.Acc_Model {
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
    using JallaLio.Model;
    
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240226073920_Add_DateMoaser_to_Pardakht")]
    public partial class Add_DateMoaser_to_Pardakht : Migration {
    }
}
