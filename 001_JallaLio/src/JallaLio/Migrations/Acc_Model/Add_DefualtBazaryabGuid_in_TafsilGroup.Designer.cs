using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210928065117_Add_DefualtBazaryabGuid_in_TafsilGroup")]
    public partial class Add_DefualtBazaryabGuid_in_TafsilGroup : Migration {
    }
}
