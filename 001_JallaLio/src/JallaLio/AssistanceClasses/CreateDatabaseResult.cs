using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.AssistanceClasses
{
    /// <summary>
    /// What BaseDataBaseAction.CreateDataBaseAsync did: how it ended (Status), its messages and errors
    /// (ReturnedSaveFuncInfo), and the new database's connection string when it was created.
    /// </summary>
    public class CreateDatabaseResult
    {
        public EnCreateDataBase Status { get; set; } = EnCreateDataBase.Unknown;
        public ReturnedSaveFuncInfo ReturnedSaveFuncInfo { get; set; } = new ReturnedSaveFuncInfo();
        public string ConnectionString { get; set; } = "";
    }
}
