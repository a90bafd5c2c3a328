using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

#pragma warning disable 219, 612, 618

namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230703051806_Add_Id_to_Order")]
    public partial class Add_Id_to_Order : Migration {
        public Add_Id_to_Order() {
        }
    }
}
