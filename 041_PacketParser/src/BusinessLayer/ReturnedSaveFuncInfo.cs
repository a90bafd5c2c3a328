using Newtonsoft.Json;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.BusinessLayer
{
    /// <summary>
    /// Outcome of an operation: the errors, warnings and information messages collected while it
    /// ran, each as (key, message). Results of inner steps are merged in with AddReturnedValue, so
    /// one object gathers everything a chain of calls reports. Each Add method returns the object
    /// itself so calls can be chained.
    /// </summary>
    public class ReturnedSaveFuncInfo
    {
        private readonly object _lock = new object();

        public ReturnedSaveFuncInfo()
        {
        }

        private readonly Interfaces.IReturnedSaveFuncInfo _owner;

        /// <summary>
        /// A result that also hands every message added to it on to owner (a window that lists them,
        /// such as the sync status window), each at its own severity.
        /// </summary>
        public ReturnedSaveFuncInfo(Interfaces.IReturnedSaveFuncInfo owner)
        {
            _owner = owner;
        }

        /// <summary>A result holding the exception as its error (see AddReturnedValue).</summary>
        public ReturnedSaveFuncInfo(Exception ex, string descriptions = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            AddReturnedValue(ex, descriptions, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>A result holding one message of the given state (see AddReturnedValue).</summary>
        public ReturnedSaveFuncInfo(ReturnedState state, string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            AddReturnedValue(state, message, key, memberName, sourceFilePath, sourceLineNumber);
        }

        public List<Tuple<string, string>> Errors { get; set; } = new List<Tuple<string, string>>();

        public List<Tuple<string, string>> Warnings { get; set; } = new List<Tuple<string, string>>();

        public List<Tuple<string, string>> Informations { get; set; } = new List<Tuple<string, string>>();

        [JsonIgnore]
        [XmlIgnore]
        public bool HasError => Count(Errors) > 0;

        /// <summary>
        /// True once the cancelled-token error (AddErrorTokenIsCancelled's key) has been added.
        /// </summary>
        public bool HasTokenCancelle
        {
            get { lock (_lock) return Errors.Exists(e => e.Item1 == "CancellationToken"); }
        }

        [JsonIgnore]
        [XmlIgnore]
        public bool HasWarning => Count(Warnings) > 0;

        /// <summary>
        /// True while no error is held. Setting it false marks the result failed (a plain error is
        /// added when none is held yet); setting it true changes nothing.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool IsSuccess
        {
            get => !HasError;
            set
            {
                if (!value && !HasError)
                    AddError("عملیات با خطا مواجه شد");
            }
        }

        [JsonIgnore]
        [XmlIgnore]
        public bool HasInformation => Count(Informations) > 0;

        /// <summary>True when any message is held (error, warning or information), so all of them are worth showing.</summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool ShowAllMessage => HasError || HasWarning || HasInformation;

        [JsonIgnore]
        [XmlIgnore]
        public string ErrorMessage => GetErrorMessage();

        [JsonIgnore]
        [XmlIgnore]
        public string WarningMessage => GetWarningMessage();

        [JsonIgnore]
        [XmlIgnore]
        public string InformationMessage => GetInformationMessage();

        /// <summary>The error messages, in the order they were added.</summary>
        [JsonIgnore]
        [XmlIgnore]
        public List<string> ErrorList => Messages(Errors);

        [JsonIgnore]
        [XmlIgnore]
        public List<string> WarningList => Messages(Warnings);

        [JsonIgnore]
        [XmlIgnore]
        public List<string> InformationList => Messages(Informations);

        /// <summary>The error messages, one per line, in the order they were added.</summary>
        public string GetErrorMessage() => Join(Errors);

        public string GetWarningMessage() => Join(Warnings);

        public string GetInformationMessage() => Join(Informations);

        public ReturnedSaveFuncInfo AddError(string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Add(ReturnSaveFuncInfoType.Error, key, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>The system only says which part of the program reported the error; it is logged with it.</summary>
        public ReturnedSaveFuncInfo AddError(EnSystem system, string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Add(ReturnSaveFuncInfoType.Error, key, message, $"{system}/{memberName}", sourceFilePath, sourceLineNumber);
        }

        /// <summary>Adds the message as an error after translating it to the current language.</summary>
        public async Task<ReturnedSaveFuncInfo> AddErrorAsync(string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var translated = await PacketParser.Utilities.GetTranslateAsync(message).ConfigureAwait(false);
            return Add(ReturnSaveFuncInfoType.Error, key, translated, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>Adds the message as a warning after translating it to the current language.</summary>
        public async Task<ReturnedSaveFuncInfo> AddWarningAsync(string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var translated = await PacketParser.Utilities.GetTranslateAsync(message).ConfigureAwait(false);
            return Add(ReturnSaveFuncInfoType.Warning, key, translated, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>The error messages translated to the current language, one per line.</summary>
        public async Task<string> GetErrorMessageAsync()
        {
            var translated = new List<string>();
            foreach (var message in ErrorList)
                translated.Add(await PacketParser.Utilities.GetTranslateAsync(message).ConfigureAwait(false));
            return string.Join(Environment.NewLine, translated);
        }

        public ReturnedSaveFuncInfo AddErrorTokenIsCancelled(string message = "token is Cancelled!", string key = "CancellationToken",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Add(ReturnSaveFuncInfoType.Error, key, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Adds the cancelled-token error when the token has been cancelled; otherwise adds nothing.
        /// </summary>
        public ReturnedSaveFuncInfo AddReturnedValue(System.Threading.CancellationToken token,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return token.IsCancellationRequested
                ? AddErrorTokenIsCancelled(memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber)
                : this;
        }

        public ReturnedSaveFuncInfo AddWarning(string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Add(ReturnSaveFuncInfoType.Warning, key, message, memberName, sourceFilePath, sourceLineNumber);
        }

        public ReturnedSaveFuncInfo AddInformation(string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Add(ReturnSaveFuncInfoType.Information, key, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Adds the exception as an error keyed by its type name; descriptions, when given, follow
        /// its message.
        /// </summary>
        public ReturnedSaveFuncInfo AddReturnedValue(Exception exception, string descriptions = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            var message = string.IsNullOrEmpty(descriptions) ? exception.Message : exception.Message + " " + descriptions;
            return Add(ReturnSaveFuncInfoType.Error, exception.GetType().Name, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Adds a message of the given state: a warning or information state adds a warning or an
        /// information, every other state an error.
        /// </summary>
        public ReturnedSaveFuncInfo AddReturnedValue(ReturnedState state, string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Add(KindOf(state) ?? ReturnSaveFuncInfoType.Error, key, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Merges the messages of another result into this one. A warning state in ignoreStates
        /// leaves its warnings out, an information state its informations; errors are always
        /// merged.
        /// </summary>
        public ReturnedSaveFuncInfo AddReturnedValue(ReturnedSaveFuncInfo returnedSaveFuncInfo, ReturnedState ignoreStates = ReturnedState.None,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (returnedSaveFuncInfo == null || ReferenceEquals(returnedSaveFuncInfo, this))
                return this;
            var ignored = KindOf(ignoreStates);
            Merge(ReturnSaveFuncInfoType.Error, returnedSaveFuncInfo);
            if (ignored != ReturnSaveFuncInfoType.Warning)
                Merge(ReturnSaveFuncInfoType.Warning, returnedSaveFuncInfo);
            if (ignored != ReturnSaveFuncInfoType.Information)
                Merge(ReturnSaveFuncInfoType.Information, returnedSaveFuncInfo);
            return this;
        }

        /// <summary>
        /// Adds an error for an HTTP answer that did not succeed, keyed "HttpStatusCode"; a
        /// success status (2xx) adds nothing.
        /// </summary>
        public ReturnedSaveFuncInfo AddReturnedHttpStatusCode(HttpStatusCode statusCode,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var code = (int)statusCode;
            if (code >= 200 && code <= 299)
                return this;
            return Add(ReturnSaveFuncInfoType.Error, nameof(HttpStatusCode), $"HTTP {code} ({statusCode})", memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>Merges each result of the list, for example those of Task.WhenAll.</summary>
        public ReturnedSaveFuncInfo AddReturnedValue(IEnumerable<ReturnedSaveFuncInfo> returnedSaveFuncInfos, ReturnedState ignoreStates = ReturnedState.None,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (returnedSaveFuncInfos == null)
                return this;
            foreach (var item in returnedSaveFuncInfos)
                AddReturnedValue(item, ignoreStates, memberName, sourceFilePath, sourceLineNumber);
            return this;
        }

        /// <summary>Adds a message of the given state after translating it to the current language.</summary>
        public async Task<ReturnedSaveFuncInfo> AddReturnedValueAsync(ReturnedState state, string message, string key = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var translated = await PacketParser.Utilities.GetTranslateAsync(message).ConfigureAwait(false);
            return AddReturnedValue(state, translated, key, memberName, sourceFilePath, sourceLineNumber);
        }

        public Task<ReturnedSaveFuncInfo> AddReturnedValueAsync(Exception exception, string descriptions = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Task.FromResult(AddReturnedValue(exception, descriptions, memberName, sourceFilePath, sourceLineNumber));
        }

        public Task<ReturnedSaveFuncInfo> AddReturnedValueAsync(ReturnedSaveFuncInfo returnedSaveFuncInfo, ReturnedState ignoreStates = ReturnedState.None,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Task.FromResult(AddReturnedValue(returnedSaveFuncInfo, ignoreStates, memberName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>Throws an exception holding every error message when there is any error.</summary>
        public void throwExceptionIfError(string header = "")
        {
            if (!HasError)
                return;
            var message = GetErrorMessage();
            throw new Exception(string.IsNullOrEmpty(header) ? message : header + Environment.NewLine + message);
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, new[] { GetErrorMessage(), GetWarningMessage(), GetInformationMessage() }.Where(s => s.Length > 0));
        }

        private static ReturnSaveFuncInfoType? KindOf(ReturnedState state)
        {
            switch (state)
            {
                case ReturnedState.Warning:
                case ReturnedState.WARNING:
                case ReturnedState.Warnning:
                case ReturnedState.Warning2:
                case ReturnedState.WarningOnly:
                case ReturnedState.ReturnWithWornings:
                case ReturnedState.Exclamation:
                    return ReturnSaveFuncInfoType.Warning;
                case ReturnedState.Information:
                case ReturnedState.Info:
                case ReturnedState.Msg:
                case ReturnedState.JustMessegeInfo:
                    return ReturnSaveFuncInfoType.Information;
                case ReturnedState.None:
                    return null;
                default:
                    return ReturnSaveFuncInfoType.Error;
            }
        }

        private List<Tuple<string, string>> ListOf(ReturnSaveFuncInfoType type)
        {
            switch (type)
            {
                case ReturnSaveFuncInfoType.Error:
                    return Errors ??= new List<Tuple<string, string>>();
                case ReturnSaveFuncInfoType.Warning:
                    return Warnings ??= new List<Tuple<string, string>>();
                default:
                    return Informations ??= new List<Tuple<string, string>>();
            }
        }

        private ReturnedSaveFuncInfo Add(ReturnSaveFuncInfoType type, string key, string message, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            lock (_lock)
                ListOf(type).Add(Tuple.Create(key ?? "", message ?? ""));
            Tell(type, key, message);
            Log.Debug("{Type} at {MemberName} ({SourceFilePath}:{SourceLineNumber}) [{Key}]: {Message}", type, memberName, sourceFilePath, sourceLineNumber, key, message);
            return this;
        }

        private void Merge(ReturnSaveFuncInfoType type, ReturnedSaveFuncInfo source)
        {
            Tuple<string, string>[] items;
            lock (source._lock)
                items = source.ListOf(type).ToArray();
            lock (_lock)
                ListOf(type).AddRange(items);
            foreach (var item in items)
                Tell(type, item.Item1, item.Item2);
        }

        /// <summary>Hands one message on to the owner, when the result has one.</summary>
        private void Tell(ReturnSaveFuncInfoType type, string key, string message)
        {
            if (_owner == null)
                return;
            _ = type == ReturnSaveFuncInfoType.Error ? _owner.AddErrorAsync(message, key ?? "")
                : type == ReturnSaveFuncInfoType.Warning ? _owner.AddWarningAsync(message, key ?? "")
                : _owner.AddInformationAsync(message, key ?? "");
        }

        private int Count(List<Tuple<string, string>> list)
        {
            lock (_lock)
                return list?.Count ?? 0;
        }

        private List<string> Messages(List<Tuple<string, string>> list)
        {
            lock (_lock)
                return list == null ? new List<string>() : list.Select(q => q.Item2).ToList();
        }

        private string Join(List<Tuple<string, string>> list)
        {
            return string.Join(Environment.NewLine, Messages(list));
        }
    }
}
