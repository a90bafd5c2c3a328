/*
 * Converts accounting turnover rows between two web transfer forms (full and compact), the
 * GardeshTafsil entity and the GardeshTafsilBusiness object, and also builds a reduced
 * GradeshReportBusiness row. Every single-item MapAsync follows one pattern: a null source yields
 * null, a missing destination is created, and then properties are copied one at a time, so a
 * destination passed in by the caller is updated in place. The business object is the hub of these
 * conversions. Product guids are read through its GetPrdGuid and written through an awaited
 * SetPrdGuidAsync, and the web-to-entity conversion is composed of two steps that pass through it.
 * The MapListAsync methods hand whole collections to MapperUtilities, passing this mapper and
 * fixing the item types through generic arguments.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Implements IItemAsyncMapper once for each source and destination pair. Several pairs share a
    /// source type, so their MapAsync overloads differ only in the declared type of the destination
    /// parameter, and that type decides which conversion runs.
    /// </summary>
    public class GardeshTafsilMapper : IItemAsyncMapper<GardeshTafsilBusiness, WebGardeshTafsili>,
        IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsilBusiness>,
        IItemAsyncMapper<WebGardeshTafsili, GardeshTafsilBusiness>,

        IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>,
        IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil>,

        IItemAsyncMapper<WebGardeshTafsiliCompact, GardeshTafsil>,
        IItemAsyncMapper<WebGardeshTafsili, GardeshTafsil>,
        IItemAsyncMapper<GardeshTafsilBusiness, WebGardeshTafsiliCompact>,
        IItemAsyncMapper<WebGardeshTafsiliCompact, GardeshTafsilBusiness>, 


        IItemAsyncMapper<GardeshTafsilBusiness, GradeshReportBusiness>
    {
        /// <summary>
        /// A shared instance that callers can reuse. The class declares no fields, so callers
        /// sharing this instance share no mapper state. The setter is private, but the implicit
        /// public constructor still allows other instances to be created.
        /// </summary>
        public static GardeshTafsilMapper Instance { get; private set; } = new GardeshTafsilMapper();

        /// <summary>
        /// Maps a business object to a compact web row. Unlike the full web mapping, it copies
        /// neither DateSh nor DescForDisplay, and it carries no ContextGuid, DecimalRemQt, Sood or
        /// IsChecked. The method runs synchronously and wraps its result in a completed task, so an
        /// exception surfaces from the call itself rather than through the returned task. This
        /// method reads neither tranName nor token.
        /// </summary>
        public Task<WebGardeshTafsiliCompact> MapAsync(string contextGuid, GardeshTafsilBusiness source,
            WebGardeshTafsiliCompact destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                // A null source gives a null result. The destination parameter is overwritten
                // here, so a destination passed in alongside a null source is neither returned nor
                // modified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller supplies a destination, the assignments below overwrite only the
                // listed properties. Any other property keeps the value the object already held.
                if (destination == null)
                    destination = new WebGardeshTafsiliCompact();

                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                // The product guid is read through the business object's GetPrdGuid method, not
                // through a plain property.
                destination.PrdGuid = source.GetPrdGuid();
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs the exception with an empty message, then rethrows it with a bare throw, so
                // the caller still sees the original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a compact web row back to a business object. The async form is needed because the
        /// product guid setter is awaited. A newly created object receives contextGuid through its
        /// constructor.
        /// </summary>
        public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, WebGardeshTafsiliCompact source,
            GardeshTafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new GardeshTafsilBusiness(contextGuid);

                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                // The setter is awaited before the remaining assignments run. If it throws, the
                // fields after this point keep their previous values on a reused destination, and
                // the error is logged and rethrown by the catch below.
                await destination.SetPrdGuidAsync(source.PrdGuid);
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;
                // Set after all the other fields. For a newly created object this repeats the
                // value given to the constructor; for a reused object it moves the object into the
                // caller's context.
                destination.ContextGuid = contextGuid;


                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a business object to a full web row. It copies the same fields as the compact
        /// mapping plus DateSh and DescForDisplay. DecimalRemQt, Sood and IsChecked are not copied.
        /// </summary>
        public Task<WebGardeshTafsili> MapAsync(string contextGuid, GardeshTafsilBusiness source,
            WebGardeshTafsili destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new WebGardeshTafsili();

                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.GetPrdGuid();
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // DescForDisplay is passed from the business object as it stands. The reverse
                // web-to-business mapping does not read it back.
                destination.DescForDisplay = source.DescForDisplay;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Copies one business object onto another. Besides the shared fields, it carries
        /// DecimalRemQt, which no other mapping in this class copies, and Sood. IsChecked is not
        /// copied, so a reused destination keeps its own flag.
        /// </summary>
        public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, GardeshTafsilBusiness source,
            GardeshTafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new GardeshTafsilBusiness(contextGuid);

                // Assigned before the other fields, so the destination already carries the
                // caller's context when SetPrdGuidAsync is awaited below. The compact mapping, by
                // contrast, sets the context after that await.
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                // The source's getter and the destination's async setter are used together, so the
                // product guid never moves as a direct property copy between the two business
                // objects.
                await destination.SetPrdGuidAsync(source.GetPrdGuid());
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                // DecimalRemQt is copied only in this business-to-business mapping. Every other
                // mapping into a business object leaves it at its default or, on a reused
                // destination, at its earlier value.
                destination.DecimalRemQt = source.DecimalRemQt;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;
                destination.Sood = source.Sood;


                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a full web row to a business object. Unlike the business-to-web mapping, it does
        /// not read DateSh or DescForDisplay back, and it narrows QT and QT2 to float.
        /// </summary>
        public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, WebGardeshTafsili source,
           GardeshTafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new GardeshTafsilBusiness(contextGuid);

                // The caller's context is set first, as in the business copy, before the fields
                // and the awaited product guid setter.
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                // The explicit float conversion rounds to single precision, which keeps 24
                // significant bits. For example, 16777217 becomes 16777216, and a value such as
                // 0.1 becomes the nearest float rather than the exact value.
                destination.QT = (float)source.QT;
                destination.QT2 = (float)source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                await destination.SetPrdGuidAsync(source.PrdGuid);
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;


                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds a business object from the GardeshTafsil entity. Sood and IsChecked are both
        /// copied, as in the opposite direction. A round trip through the entity
        /// therefore preserves IsChecked on the business side.
        /// </summary>
        public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, GardeshTafsil source,
          GardeshTafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                // A null source yields null and a supplied destination is reused, following the
                // same rules as the other mappings in this class.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new GardeshTafsilBusiness(contextGuid);

                // The context comes from the caller, not from the entity. Mapping the same entity
                // under two contexts therefore produces business objects bound to each of them.
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                // The entity's plain PrdGuid is handed to the async setter. The reverse mapping
                // reads it back through GetPrdGuid.
                await destination.SetPrdGuidAsync(source.PrdGuid);
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;
                destination.IsChecked = source.IsChecked;
                destination.Sood = source.Sood;


                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a business object to the stored entity. ContextGuid, DecimalRemQt and DateSh are
        /// not written to the entity, so a round trip into a new business object loses them. Sood
        /// and IsChecked are carried across.
        /// </summary>
        public Task<GardeshTafsil> MapAsync(string contextGuid, GardeshTafsilBusiness source,
          GardeshTafsil destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new entity is created with its parameterless constructor. An entity passed in
                // by the caller is updated in place instead, and any properties not listed below
                // keep their values.
                if (destination == null)
                    destination = new GardeshTafsil();

                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                // The business object's GetPrdGuid supplies the plain value the entity stores.
                destination.PrdGuid = source.GetPrdGuid();
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;
                destination.IsChecked = source.IsChecked;
                destination.Sood = source.Sood;


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Maps a compact web row straight to an entity, without going through the business object.
        /// PrdGuid is copied as a plain value, and neither IsChecked nor Sood is set, so a reused
        /// entity keeps its own values for both.
        /// </summary>
        public Task<GardeshTafsil> MapAsync(string contextGuid, WebGardeshTafsiliCompact source,
           GardeshTafsil destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new GardeshTafsil();

                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                // This is a direct copy because both types expose PrdGuid as an ordinary property
                // here; no GetPrdGuid or SetPrdGuidAsync is involved.
                destination.PrdGuid = source.PrdGuid;
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds a flat report row from a business object. It takes a subset of the turnover
        /// fields plus the display values DescForDisplay, RemForDisplay and vahedForDisplay, along
        /// with Tashkhis, TafsilItemName and TafsilItemCode. Guids such as DepotGuid, KolGuid and
        /// DetailGuid are not carried into the report.
        /// </summary>
        public Task<GradeshReportBusiness> MapAsync(string contextGuid, GardeshTafsilBusiness source, GradeshReportBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {


                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The report row is created with its parameterless constructor. Unlike the
                // business object, it takes no contextGuid, and this mapping never uses
                // contextGuid.
                if (destination == null)
                    destination = new GradeshReportBusiness();

                // DateSh is copied here and in the full web mapping, and nowhere else in this
                // class.
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;

                destination.AsGuid = source.AsGuid;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Sood = source.Sood;
                destination.Id2 = source.Id2;
                // Converting a floating-point value to decimal throws OverflowException for NaN,
                // infinity or magnitudes beyond decimal's range. That exception is logged and
                // rethrown from this call. An ordinary value such as 2.5 converts exactly.
                destination.QT = (decimal)source.QT;
                destination.QT2 = (decimal)source.QT2;
                destination.SanadDesc = source.SanadDesc;
                destination.DescForDisplay = source.DescForDisplay;
                destination.DateMoaser = source.DateMoaser;
                destination.RemForDisplay = source.RemForDisplay;

                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UGuid = source.UGuid;
                // Tashkhis and the TafsilItem name and code are copied only into the report row;
                // none of the other mappings here reads or writes them.
                destination.Tashkhis = source.Tashkhis;
                destination.TafsilItemName = source.TafsilItemName;
                destination.TafsilItemCode = source.TafsilItemCode;
                destination.vahedForDisplay = source.vahedForDisplay;
                // IsChecked reaches the report row here. Of the mappers above, only the entity
                // mapper copies it in; otherwise it holds whatever the business object already
                // had.
                destination.IsChecked = source.IsChecked;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }



        // ------------------ MapList methods for all interface combos ------------------

        #region IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsilBusiness>

        public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
            List<GardeshTafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Maps a list of business objects onto business objects. The generic arguments bind
            // the call to this class's business-to-business mapping. The value 20 is passed on as
            // given to MapperUtilities.
            return MapperUtilities.MapListAsync<GardeshTafsilBusiness, GardeshTafsilBusiness>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>

        /// <summary>
        /// The generic arguments bind this call to the entity-to-business mapping above, the one
        /// that fills IsChecked and Sood from the entity.
        /// </summary>
        public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsil> source,
            List<GardeshTafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<GardeshTafsil, GardeshTafsilBusiness>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil>

        /// <summary>
        /// Binds the list call to the business-to-entity mapping, so per item that mapping's rules
        /// apply: context and DecimalRemQt stay behind, while IsChecked and Sood are carried.
        /// </summary>
        public Task<List<GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
            List<GardeshTafsil> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<GardeshTafsilBusiness, GardeshTafsil>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<WebGardeshTafsiliCompact, GardeshTafsil>

        /// <summary>
        /// List form of the direct compact-to-entity mapping, which skips the business object
        /// entirely.
        /// </summary>
        public Task<List<GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsiliCompact> source,
            List<GardeshTafsil> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebGardeshTafsiliCompact, GardeshTafsil>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<WebGardeshTafsili, GardeshTafsil>

        /// <summary>
        /// A server's account-tree rows (WebHesabTree.GardeshTafsili) become turnover entities through the business
        /// form, as the two mappings above do each step.
        /// </summary>
        public async Task<GardeshTafsil> MapAsync(string contextGuid, WebGardeshTafsili source,
            GardeshTafsil destination = null, string tranName = "", CancellationToken token = default)
        {
            // A null source returns null straight away, so neither step below runs and a supplied
            // destination is left untouched.
            if (source == null)
                return null;
            // The cast selects the web-to-business overload; with a bare null, both destination
            // overloads would fit and the call would be ambiguous. Each call builds a fresh
            // business object bound to contextGuid, with QT and QT2 already rounded to float.
            var business = await MapAsync(contextGuid, source, (GardeshTafsilBusiness)null, tranName, token);
            // The second step writes into the caller's destination when one is given. IsChecked
            // and Sood come from the newly built business object, because the web mapping sets
            // neither. This method has no try/catch of its own; each step logs its own failures
            // before rethrowing.
            return await MapAsync(contextGuid, business, destination, tranName, token);
        }

        public Task<List<GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsili> source,
            List<GardeshTafsil> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The generic arguments bind this call to the composed web-to-entity mapping just
            // above, rather than to any single direct copy.
            return MapperUtilities.MapListAsync<WebGardeshTafsili, GardeshTafsil>(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion

        #region IItemAsyncMapper<WebGardeshTafsili, GardeshTafsilBusiness>

        public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsili> source,
            List<GardeshTafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Binds the list call to the full web-to-business mapping, including its float
            // narrowing of QT and QT2.
            return MapperUtilities.MapListAsync<WebGardeshTafsili, GardeshTafsilBusiness>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<GardeshTafsilBusiness, WebGardeshTafsili>

        public Task<List<WebGardeshTafsili>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
            List<WebGardeshTafsili> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Binds the list call to the business-to-full-web mapping, the form that includes
            // DateSh and DescForDisplay.
            return MapperUtilities.MapListAsync<GardeshTafsilBusiness, WebGardeshTafsili>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<WebGardeshTafsiliCompact, GardeshTafsilBusiness>

        public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGardeshTafsiliCompact> source,
            List<GardeshTafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Binds the list call to the compact-to-business mapping, which sets the caller's
            // ContextGuid on each resulting object.
            return MapperUtilities.MapListAsync<WebGardeshTafsiliCompact, GardeshTafsilBusiness>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<GardeshTafsilBusiness, WebGardeshTafsiliCompact>

        public Task<List<WebGardeshTafsiliCompact>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
            List<WebGardeshTafsiliCompact> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Binds the list call to the business-to-compact mapping, which leaves out DateSh,
            // DescForDisplay and the context.
            return MapperUtilities.MapListAsync<GardeshTafsilBusiness, WebGardeshTafsiliCompact>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion

        #region IItemAsyncMapper<GardeshTafsilBusiness, GradeshReportBusiness>

        public Task<List<GradeshReportBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
            List<GradeshReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Binds the list call to the report mapping, so the decimal conversion of QT and QT2
            // can throw for any item that holds NaN or infinity.
            return MapperUtilities.MapListAsync<GardeshTafsilBusiness, GradeshReportBusiness>(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
        #endregion
    }
}
