using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore.Infrastructure;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221026054756_Add_SayadiIdentity_in_ViewChequeM")]
    public partial class Add_SayadiIdentity_in_ViewChequeM : Migration {
    }
}
