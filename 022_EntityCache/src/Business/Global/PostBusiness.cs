using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// A post of the dashboard slider (image, link, title) shown between its start and end dates.
    /// </summary>
    public class PostBusiness : Serializable<PostBusiness>, IPost, IHasGuid, IHasContext
    {
        public PostBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public byte[] Image { get; set; }
        public string Link { get; set; }
        public DateTime Startdate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public EnTypePost Type { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Where the post shows (login slider, main background, main slider), its place among the
        /// others and how many seconds a slide stays.
        /// </summary>
        public EnPostKind Kind { get; set; }
        public int Ordinal { get; set; }
        public int SlideDisplayDurationSeconds { get; set; }
        #endregion

        /// <summary>
        /// The one instance whose OnDataReceived tells the windows that show posts (the dashboard
        /// slider) that a new list of posts has arrived.
        /// </summary>
        public static PostBusiness Instance { get; } = new PostBusiness(null);
        public event Func<object, EventArguments.PostEventArgs, Task> OnDataReceived;

        /// <summary>
        /// The main window's slider posts (kind MainSlider) the service publishes for the program and
        /// licence serial; with onlyActive only those on (Status) whose dates cover now. Empty when the
        /// service cannot be reached.
        /// </summary>
        public static async Task<List<PostBusiness>> GetAllAsync(string contextGuid, ENSource source, long lkSerial, bool onlyActive, CancellationToken token = default)
        {
            var data = await WebPost.GetAllBySourceAsync(source, lkSerial, token).ConfigureAwait(false);
            var posts = await Mapping.Global.PostMapper.Instance.MapListAsync(contextGuid, data, null, "", token).ConfigureAwait(false);
            var now = DateTime.Now;
            return posts?.Where(q => q.Kind == EnPostKind.MainSlider && (!onlyActive || (q.Status && q.Startdate <= now && q.EndDate >= now))).ToList();
        }

        /// <summary>
        /// The main window's background posts (kind MainBackGround) whose dates cover now, in
        /// Ordinal order.
        /// </summary>
        public static async Task<List<PostBusiness>> GetAllBackGroundAsync(string contextGuid, CancellationToken token = default)
        {
            var list = await ClsCache.GetCache(contextGuid).CacheRepository.Post.GetAllAsync(EnPostKind.MainBackGround, token, "").ConfigureAwait(false);
            var now = DateTime.Now;
            return list?.Where(q => q.Startdate <= now && q.EndDate >= now).OrderBy(q => q.Ordinal).ToList();
        }

        /// <summary>
        /// Takes the posts the service publishes for the program into this context's store: the ones
        /// received are saved, the stored ones the service no longer lists are removed. Nothing changes
        /// when the service cannot be reached.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> GetAllDataFromServerAsync(ENSource source, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var data = await WebPost.GetAllBySourceAsync(source, token).ConfigureAwait(false);
                if (data == null || data.Count == 0)
                    return ret;
                var posts = await Mapping.Global.PostMapper.Instance.MapListAsync(ContextGuid, data, null, "", token).ConfigureAwait(false);
                var repository = ClsCache.GetCache(ContextGuid).CacheRepository.Post;
                var stale = (await repository.GetAllAsync(token).ConfigureAwait(false))?.Select(q => q.Guid).Except(posts.Select(q => q.Guid)).ToList();
                if (stale?.Count > 0)
                    await repository.RemoveRangeAsync(stale, token, "").ConfigureAwait(false);
                ret.AddReturnedValue(await repository.SaveRangeAsync(posts, 10, token).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
