namespace JallaLio.Migrations.Ralvibex_Model {
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    public partial class Make_CoGuid_ExGuid_Nullable_in_CallingLog : Migration {
    }
}
