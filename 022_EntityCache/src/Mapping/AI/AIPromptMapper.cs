/*
 * Copies one AI prompt business object into another of the same type, so the caller gets a
 * separate instance it can change without touching the source. MapAsync copies the scalar fields
 * one by one and rebuilds the query list, the application version and the UI appearance as new
 * objects. When no destination is given, MapAsync creates one through the business type's async
 * factory. MapListAsync hands a whole sequence to the shared list helper together with this mapper
 * instance.
 */
using EntityCache.Business.AI;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.AI
{
    public class AIPromptMapper : IItemAsyncMapper<AIPromptBusiness, AIPromptBusiness>
    {
        /// <summary>
        /// One shared instance is enough because the class holds no fields, so concurrent calls
        /// share no state through it.
        /// </summary>
        public static AIPromptMapper Instance { get; private set; } = new AIPromptMapper();

        public async Task<AIPromptBusiness> MapAsync(string contextGuid, AIPromptBusiness source, AIPromptBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, and that
                // destination is left unchanged, so callers must check the result.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // The factory call for the given context is the only awaited step; a supplied
                // destination is overwritten in place.
                if (destination == null)
                    destination = await AIPromptBusiness.GetFactoryAsync(contextGuid);

                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.FormName = source.FormName;
                destination.Ordinal = source.Ordinal;
                destination.ModelEconomic = source.ModelEconomic;
                destination.ModelProfessional = source.ModelProfessional;
                destination.Temperature = source.Temperature;
                destination.Prompt = source.Prompt;
                destination.PrompVersion = source.PrompVersion;
                destination.Description = source.Description;
                destination.IsSystem = source.IsSystem;
                destination.ChangeStatus = source.ChangeStatus;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.HostRefrenced = source.HostRefrenced;
                // The query list is replaced only when the source has at least one entry, so a
                // null or empty source list leaves whatever a supplied destination already held.
                if (source.Query?.Any() == true)
                {
                    destination.Query = new();
                    foreach (var sourceQuery in source.Query)
                    {
                        // Null entries are dropped, so a source list of three entries with one
                        // null gives a destination list of two new query objects.
                        if (sourceQuery != null)
                            destination.Query.Add(new()
                            {
                                Query = sourceQuery.Query,
                                Title = sourceQuery.Title
                            });

                    }
                }
                // The version and appearance objects are copied into fresh instances rather than
                // shared, and a null in the source leaves the destination's existing value as it
                // was.
                if (source.ApplicationVersion != null)
                    destination.ApplicationVersion = new()
                    {
                        GeneratedVersion = source.ApplicationVersion.GeneratedVersion,
                        MaximumCompatibleVersion = source.ApplicationVersion.MaximumCompatibleVersion,
                        MinimumCompatibleVersion = source.ApplicationVersion.MinimumCompatibleVersion
                    };
                if (source.UiAppearance != null)
                    destination.UiAppearance = new()
                    {
                        Bold = source.UiAppearance.Bold,
                        FontName = source.UiAppearance.FontName,
                        FontSize = source.UiAppearance.FontSize,
                        ForeColor = source.UiAppearance.ForeColor,
                        Icon = source.UiAppearance.Icon,
                        IsItalic = source.UiAppearance.IsItalic,
                        Text = source.UiAppearance.Text,
                        TextAlign = source.UiAppearance.TextAlign,
                        ToolTipMessage = source.UiAppearance.ToolTipMessage,
                        VisualStyle = source.UiAppearance.VisualStyle,
                    };
                return destination;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so only other failures reach the error
                // log.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The list form passes this mapper, the context, tranName and the fixed value 20 straight
        /// to the shared helper.
        /// </summary>
        public Task<List<AIPromptBusiness>> MapListAsync(string contextGuid, IEnumerable<AIPromptBusiness> source, List<AIPromptBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<AIPromptBusiness, AIPromptBusiness>(source, contextGuid, this, destination, tranName, 20);
    }
}
