// The services LockV2/API's controllers take. LockV2Service here is a STAND-IN for the locker devices (none is
// connected to this machine): every locker command is refused.
using Microsoft.AspNetCore.Http;
using PacketParser.DepartmentApiModel;
using PacketParser.DepartmentApiModel.LockModels;
using PacketParser.Entities;
using PacketParser.Entities.LockModels;
using System.Collections.Concurrent;
using static PacketParser.DepartmentApiModel.LockModels.ApiDataModels;

namespace FenviRel.LockV2.Services
{
    /// <summary>The locker API (LockV2/API's LockController).</summary>
    public interface ILockV2Service
    {
        WebResponseModel<List<LockerLink>> GetLockerLinks();
        Task<WebResponseModel<bool>> MagnetronRecognitionOrder(CanRecognizeModel command);
        Task<WebResponseModel<bool>> ForceUnLock(ForceUnLockCommand command, ClientInformation clientInfo);
        WebResponseModel<Dictionary<string, string>> GetForceUnLockCommandShowNames();
        WebResponseModel<List<string>> GetForceUnLochStonOption(string username, string lockerLinkName);
        WebResponseModel<List<string>> GetForceOpenBuyfromOption();
        WebResponseModel<List<string>> GetForceOpenEnemyLockerLinkOption(string username, string buyfrom);
        WebResponseModel<List<string>> GetForceOpenEnemyKeyNoOption(string username, string buyfrom, string enemyLockerLinkName, ForceUnLockCommand.ControlCenterType center);
        Task<WebResponseModel<bool>> CabinetCloseNotify(CabinetCloseNotifyCommand command);
        WebResponseModel<string> HelloWorld(string description);
        WebResponseModel<string> IsAlive(string hello);
        Task TestTask02(string jobOwner, string taskCatalog, string lockerLinkName, string station, string[] enemyKeyNoes, DateTime tragetTime);
        WebResponseModel<List<string>> ImgCmdSearch(EnemyKeyNoSearchMode enemyNo, string key, string ecMode);
    }

    /// <summary>The answers of locker links to the tasks they were sent.</summary>
    public interface ITaskServices
    {
        Task<WebResponseModel<bool>> ReceiveMessageResponse(MessageCallbackCommand command, ClientInformation clientInfo);
    }

    /// <summary>The caller of the current request.</summary>
    public interface IHttpContextService
    {
        ClientInformation GetUserInformation();
    }

    public class HttpContextService : IHttpContextService
    {
        private readonly IHttpContextAccessor _accessor;

        public HttpContextService(IHttpContextAccessor accessor)
        {
            _accessor = accessor;
        }

        /// <summary>
        /// Reads the current request through IHttpContextAccessor; called outside a request, the
        /// context is null and both fields come back as empty strings.
        /// </summary>
        public ClientInformation GetUserInformation()
        {
            var context = _accessor.HttpContext;
            // UserName prefers the authenticated identity's name and falls back to a UserName
            // request header when that name is null. A missing header gives an empty string, so
            // the final empty default applies only when there is no context. For example, an
            // anonymous request carrying the header UserName: op1 yields op1.
            return new ClientInformation
            {
                UserName = context?.User?.Identity?.Name ?? context?.Request.Headers["UserName"].ToString() ?? "",
                IpAddress = context?.Connection.RemoteIpAddress?.ToString() ?? ""
            };
        }
    }

    /// <summary>
    /// STAND-IN for the locker devices: no locker link (locker controller) is connected to this
    /// machine. The lists are empty, every command to a locker is refused with "no locker link",
    /// HelloWorld and IsAlive answer, and test tasks are kept until a locker answers them.
    /// </summary>
    public class LockV2Service : ILockV2Service, ITaskServices
    {
        /// <summary>
        /// Pending tasks are keyed by MessageId; the dictionary is concurrent because requests can
        /// add and remove entries on different threads at once. Entries live as long as this
        /// service instance.
        /// </summary>
        internal readonly ConcurrentDictionary<string, LockTask> Tasks = new ConcurrentDictionary<string, LockTask>();

        /// <summary>
        /// Builds a failed response: Result holds one Error detail keyed LockerLink, and Value
        /// stays default, false for bool.
        /// </summary>
        private static WebResponseModel<T> Refuse<T>(string lockerLinkName)
        {
            var response = new WebResponseModel<T> { Result = new List<WebResponseModelDetail>() };
            // A null locker link name prints as empty quotes, since the commands pass
            // command?.LockerLinkName.
            response.Result.Add(new WebResponseModelDetail { Key = "LockerLink", State = ReturnedState.Error, Message = $"No locker link '{lockerLinkName}' is connected." });
            return response;
        }

        /// <summary>
        /// A new empty list is made on each call, so no caller can add to a list that another
        /// caller receives.
        /// </summary>
        private static WebResponseModel<List<string>> None() => new WebResponseModel<List<string>> { Value = new List<string>() };

        public WebResponseModel<List<LockerLink>> GetLockerLinks() => new WebResponseModel<List<LockerLink>> { Value = new List<LockerLink>() };

        /// <summary>
        /// Refuses whatever the command asks; a null command still yields the refusal rather than
        /// throwing.
        /// </summary>
        public Task<WebResponseModel<bool>> MagnetronRecognitionOrder(CanRecognizeModel command) => Task.FromResult(Refuse<bool>(command?.LockerLinkName));

        public Task<WebResponseModel<bool>> ForceUnLock(ForceUnLockCommand command, ClientInformation clientInfo) => Task.FromResult(Refuse<bool>(command?.LockerLinkName));

        /// <summary>
        /// Maps each enum name to itself, giving Local to Local and Remote to Remote.
        /// </summary>
        public WebResponseModel<Dictionary<string, string>> GetForceUnLockCommandShowNames() => new WebResponseModel<Dictionary<string, string>>
        {
            Value = Enum.GetNames(typeof(ForceUnLockCommand.ControlCenterType)).ToDictionary(n => n, n => n)
        };

        public WebResponseModel<List<string>> GetForceUnLochStonOption(string username, string lockerLinkName) => None();

        public WebResponseModel<List<string>> GetForceOpenBuyfromOption() => None();

        public WebResponseModel<List<string>> GetForceOpenEnemyLockerLinkOption(string username, string buyfrom) => None();

        public WebResponseModel<List<string>> GetForceOpenEnemyKeyNoOption(string username, string buyfrom, string enemyLockerLinkName, ForceUnLockCommand.ControlCenterType center) => None();

        public Task<WebResponseModel<bool>> CabinetCloseNotify(CabinetCloseNotifyCommand command) => Task.FromResult(Refuse<bool>(command?.LockerLinkName));

        /// <summary>
        /// For description x the value is "Hello x"; a null description gives "Hello " because
        /// string concatenation treats null as empty.
        /// </summary>
        public WebResponseModel<string> HelloWorld(string description) => new WebResponseModel<string> { Value = "Hello " + description };

        public WebResponseModel<string> IsAlive(string hello) => new WebResponseModel<string> { Value = hello };

        /// <summary>
        /// Registers a task without sending it anywhere and completes synchronously; the task stays
        /// in Tasks until ReceiveMessageResponse receives its MessageId.
        /// </summary>
        public Task TestTask02(string jobOwner, string taskCatalog, string lockerLinkName, string station, string[] enemyKeyNoes, DateTime tragetTime)
        {
            // The "N" format gives 32 hex digits without hyphens; a null key list becomes an empty
            // one, so EnemyKeyNoes is never null here.
            var task = new LockTask
            {
                MessageId = Guid.NewGuid().ToString("N"),
                JobOwner = jobOwner,
                TaskCatalog = taskCatalog,
                LockerLinkName = lockerLinkName,
                Station = station,
                EnemyKeyNoes = enemyKeyNoes?.ToList() ?? new List<string>(),
                TargetTime = tragetTime
            };
            // Indexer assignment adds or overwrites; a fresh Guid makes a clash with an existing
            // key practically impossible.
            Tasks[task.MessageId] = task;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns an empty list for every search mode, key and EC mode.
        /// </summary>
        public WebResponseModel<List<string>> ImgCmdSearch(EnemyKeyNoSearchMode enemyNo, string key, string ecMode) => None();

        public Task<WebResponseModel<bool>> ReceiveMessageResponse(MessageCallbackCommand command, ClientInformation clientInfo)
        {
            // TryRemove makes each answer one-shot: the first answer for a MessageId removes the
            // task and returns its Success, and a repeat of the same id then falls through to the
            // error below. clientInfo is not consulted.
            if (command?.MessageId != null && Tasks.TryRemove(command.MessageId, out _))
                return Task.FromResult(new WebResponseModel<bool> { Value = command.Success });
            var response = new WebResponseModel<bool> { Result = new List<WebResponseModelDetail>() };
            // A null command or id shows as empty quotes in the message.
            response.Result.Add(new WebResponseModelDetail { Key = "MessageId", State = ReturnedState.Error, Message = $"No task '{command?.MessageId}' is waiting for an answer." });
            return Task.FromResult(response);
        }
    }
}
