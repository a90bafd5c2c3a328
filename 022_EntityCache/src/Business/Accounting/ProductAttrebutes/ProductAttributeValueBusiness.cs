/*
 * Product attribute value tied to a context, with its parent attribute in MasterGuid and a slug.
 * GenerateNew builds an unsaved, active value with a new Guid, the current time and a slug made
 * from the name by Text.WordPressFixSlugOrSku. GetAllAsync returns report rows for every value
 * from the context's cache repository. Dispose raises OnDisposed before the base disposal runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.ProductAttrebutes;
using Serilog;

namespace EntityCache.Business.Accounting.ProductAttrebutes;

public class ProductAttributeValueBusiness : Serializable<ProductAttributeValueBusiness>, IProductAttributeValue, PacketParser.Entities.Interfaces.IHasContext
{

    #region Props
    public Guid Guid { get; set; }

    public string Name { get; set; }

    public DateTime Modified { get; set; }

    public bool Status { get; set; }

    public Guid MasterGuid { get; set; }

    public string Slug { get; set; }


    public string ContextGuid { get; set; }
    #endregion Props

    #region Functions
    public ProductAttributeValueBusiness(string contextGuid)
    {
        this.ContextGuid = contextGuid;
    }
    public static Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAllValueAsync(token, tranName);
    }
    /// <summary>
    /// Nothing is stored here; the caller saves the returned value. The token and tranName
    /// parameters are not read.
    /// </summary>
    public static ProductAttributeValueBusiness GenerateNew(string contextGuid, string name = "", Guid? masterGuid = null,
        CancellationToken token = default, string tranName = "")
    {

        try
        {
            var newVal = new ProductAttributeValueBusiness(contextGuid)
            {
                ContextGuid = contextGuid,
                Name = name,
                Guid = Guid.NewGuid(),
                Modified = System.DateTime.Now,
                Slug = Text.WordPressFixSlugOrSku(name),
                Status = true
            };
            // A null or empty masterGuid leaves MasterGuid at its default, Guid.Empty.
            if ((masterGuid ?? Guid.Empty) != Guid.Empty)
            {
                newVal.MasterGuid = masterGuid.Value;
            }
            return newVal;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    bool _isDisposed;
    public event Func<object, EventArgs, Task> OnDisposed;
    public override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            // The flag is set before OnDisposed is raised, so repeated or re-entrant Dispose calls
            // return at once and the event is raised at most once.
            _isDisposed = true;
            this.OnDisposed?.RaiseEvent(this, new EventArgs());
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            // Errors during disposal are logged and swallowed, never thrown.
            Log.Error(ex, "");
        }
    }
    #endregion Functions
}
