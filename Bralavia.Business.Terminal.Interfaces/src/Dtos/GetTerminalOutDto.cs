/*
 * Carries a terminal, as read back from storage, to API callers. Its properties share names and
 * types with TerminalRepositoryDto, so a by-name copy fills them. Repository-only fields stay
 * behind: Denomination, Participation, the SAS settings, VenueId and the replacement and
 * retirement dates.
 */
using System;

namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// A terminal as the repository reads it back.
    /// </summary>
    public class GetTerminalOutDto
    {
        public int Id { get; set; }
        /// <summary>
        /// The key UpdateTerminal uses to find the terminal.
        /// </summary>
        public string ExternalRequestId { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public int TerminalType { get; set; }
        /// <summary>
        /// Same field as TerminalInDto.BaseType, which holds a TerminalBaseType value.
        /// </summary>
        public int BaseType { get; set; }
        public bool Blocked { get; set; }
        public string ProviderId { get; set; }
        public string ProviderName { get; set; }
        /// <summary>
        /// Model, platform and board each pair a nullable id with its display name.
        /// </summary>
        public Guid? ModelId { get; set; }
        public string ModelName { get; set; }
        public Guid? PlatformId { get; set; }
        public string PlatformName { get; set; }
        public Guid? BoardId { get; set; }
        public string BoardName { get; set; }
        /// <summary>
        /// The stored te_status code; TerminalStatus names 2 as retired and 3 as pending.
        /// </summary>
        public int Status { get; set; }
        public string IsoCode { get; set; }
        public string VendorId { get; set; }
        /// <summary>
        /// Holds te_ven_id, which the repository DTO reads back under its VenId alias.
        /// </summary>
        public int VendorIdNumber { get; set; }
        public string MultiDenomination { get; set; }
        public string Program { get; set; }
        /// <summary>
        /// Holds te_registration_code, which the repository DTO reads back as RegistrationCode.
        /// </summary>
        public string TaxRegistration { get; set; }
        /// <summary>
        /// Requests send this as a percentage (95.5) and the repository stores a fraction, so the
        /// read-side mapping decides which scale lands here.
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
        /// The TITO fields stay nullable, as in TerminalInDto, where null means not sent rather
        /// than false or zero.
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
        /// <summary>
        /// Terminals sharing a master id are configurations of one terminal, and an update's new
        /// name reaches all of them.
        /// </summary>
        public int MasterId { get; set; }
        public int ChangeId { get; set; }
        public int CommunicationType { get; set; }
        public int? MultiseatId { get; set; }
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// TerminalInDto calls this ManufacturingDate, so a plain by-name copy does not carry one
        /// into the other.
        /// </summary>
        public DateTime? ManufactureDate { get; set; }
        public decimal? EquityPercentage { get; set; }
        public decimal? EquityPercentage2 { get; set; }
        public decimal? EquityFixAmount { get; set; }
        /// <summary>
        /// A CollectionType value held as a decimal; MANUAL is 1.
        /// </summary>
        public decimal? CollectionType { get; set; }
        /// <summary>
        /// Nullable here, though TerminalInDto.ActivationDate is not; there, DateTime.MinValue
        /// stands for not sent.
        /// </summary>
        public DateTime? ActivationDate { get; set; }
    }
}
