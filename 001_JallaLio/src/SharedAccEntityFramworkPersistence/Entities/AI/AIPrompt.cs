/*
 * An entity row for a form's AI prompt, holding its text, model names and settings, plus delivery
 * fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace SharedAccEntityFramworkPersistence.Entities.AI
{
    /// <summary>
    /// An AI prompt of a form (FormName, Ordinal) with its models, temperature and version.
    /// Query, ApplicationVersion and UiAppearance hold JSON (see AIPromptPersistenceRepository).
    /// Mapped by convention alone (Acc_ModelContext.OnModelCreatingAIPrompt).
    /// </summary>
    [Table("Acc_AIPrompt")]
    public class AIPrompt : IAIPrompt
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// Unlike Evaluation's dates, Modified and DeliveryDate set no column type, so their
        /// database type is the provider's default for DateTime.
        /// </summary>
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string FormName { get; set; }
        public short Ordinal { get; set; }
        public string ModelEconomic { get; set; }
        public string ModelProfessional { get; set; }
        /// <summary>
        /// Temperature sets no precision or scale, so the number of decimal places kept follows the
        /// provider's convention.
        /// </summary>
        public decimal Temperature { get; set; }
        public int PrompVersion { get; set; }
        public string Description { get; set; }
        public string Prompt { get; set; }
        public bool IsSystem { get; set; }
        /// <summary>
        /// These three JSON strings carry no length or format attribute, so the entity accepts any
        /// text, and the column size follows the provider's convention.
        /// </summary>
        public string Query { get; set; }
        public string ApplicationVersion { get; set; }
        public string UiAppearance { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
    }
}
