#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class PhoneBook : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
