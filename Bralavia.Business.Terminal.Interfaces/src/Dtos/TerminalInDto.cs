using System;

namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Fields shared by every terminal write request (insert, update, change, external request id
    /// update). TerminalValidations checks them, and the mapper profiles copy them by name into
    /// TerminalRepositoryDto, whose properties fill the repository's SQL parameters.
    /// </summary>
    public class TerminalInDto
    {
        public string ExternalRequestId { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        /// <summary>
        /// int.MinValue means "not supplied": the update leaves the stored type unchanged.
        /// </summary>
        public int TerminalType { get; set; } = int.MinValue;
        /// <summary>
        /// A TerminalBaseType value.
        /// </summary>
        public int BaseType { get; set; }
        public bool Blocked { get; set; }
        public string ProviderId { get; set; }
        /// <summary>
        /// int.MinValue means "not supplied": the update leaves the stored status unchanged.
        /// </summary>
        public int Status { get; set; } = int.MinValue;
        public string IsoCode { get; set; }
        public string VendorId { get; set; }
        public int VendorIdNumber { get; set; }
        public string Denomination { get; set; }
        public string MultiDenomination { get; set; }
        public string Program { get; set; }
        public string TaxRegistration { get; set; }
        /// <summary>
        /// A percentage (95.5 for 95.5%); the repository stores it as a fraction.
        /// </summary>
        public decimal? TheoreticalPayout { get; set; }
        public int BankId { get; set; }
        public string FloorId { get; set; }
        public string SerialNumber { get; set; }
        public string CabinetType { get; set; }
        public decimal? JackpotContribution { get; set; }
        public int ContractType { get; set; }
        public string ContractId { get; set; }
        public string OrderNumber { get; set; }
        public string MachineId { get; set; }
        public int Position { get; set; }
        public decimal? TopAward { get; set; }
        public decimal? MaxBet { get; set; }
        public decimal? MinBet { get; set; }
        public string NumberLines { get; set; }
        public int GameType { get; set; }
        public string GameTheme { get; set; }
        /// <summary>
        /// TITO ticket fields: null means not sent, which the TITO rules tell apart from false or
        /// zero.
        /// </summary>
        public bool? CashableEmission { get; set; }
        public bool? PromotionalEmission { get; set; }
        public bool? AllowedRedemption { get; set; }
        public decimal? MaxAllowedTi { get; set; }
        public decimal? MaxAllowedTo { get; set; }
        public decimal? MinDenomination { get; set; }
        public decimal? MinAllowedTi { get; set; }
        public bool? AllowTruncate { get; set; }
        public bool? CoinCollection { get; set; }
        public string MachineSerialNumber { get; set; }
        public long MeterDeltaId { get; set; }
        public long? AssetNumber { get; set; }
        public long? MachineAssetNumber { get; set; }
        public int CommunicationType { get; set; }
        public int? MultiseatId { get; set; }
        public DateTime? ManufacturingDate { get; set; }
        public decimal? EquityPercentage { get; set; }
        public decimal? EquityPercentage2 { get; set; }
        public decimal? EquityFixAmount { get; set; }
        /// <summary>
        /// Participation flag, stored in te_chk_equity_percentage.
        /// </summary>
        public bool? Participation { get; set; }
        /// <summary>
        /// A CollectionType value.
        /// </summary>
        public decimal? CollectionType { get; set; }
        /// <summary>
        /// Model, platform and board are given by id or by name; the validations resolve a name
        /// alone into its id.
        /// </summary>
        public Guid? ModelId { get; set; }
        public string ModelName { get; set; }
        public Guid? PlatformId { get; set; }
        public string PlatformName { get; set; }
        public Guid? BoardId { get; set; }
        public string BoardName { get; set; }
        public int? SasFlag { get; set; }
        public string SasVersion { get; set; }
        public bool? SasVersionEdit { get; set; }
        public bool? AftEnabled { get; set; }
        public string AuthenticationSignature { get; set; }
        /// <summary>
        /// DateTime.MinValue (not sent) is replaced by the database clock before validation.
        /// </summary>
        public DateTime ActivationDate { get; set; }
        public DateTime? ReplacementDate { get; set; }
        public DateTime? RetirementDate { get; set; }
        public DateTime? RetirementRequested { get; set; }
    }
}
