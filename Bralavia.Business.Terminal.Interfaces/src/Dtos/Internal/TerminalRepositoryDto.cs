/*
 * Carries one terminal between the interactors and TerminalRepository in both directions. Request
 * DTOs are copied in by name to fill SQL parameters, and rows come back through the same
 * properties. Where a column is written under one name and read under another, an alias property
 * forwards to a single backing property. So VendorIdNumber and VenId, like TaxRegistration and
 * RegistrationCode, always hold the same value.
 */
using System;

namespace Bralavia.Business.Terminal.Interfaces.Dtos.Internal
{
    /// <summary>
    /// A terminal row as the repository reads and writes it: each SELECT alias and each SQL
    /// parameter of TerminalRepository is a property here.
    /// </summary>
    public class TerminalRepositoryDto
    {
        /// <summary>
        /// The update-external-request-id request names its terminal by this Id, while the plain
        /// update request names it by ExternalRequestId.
        /// </summary>
        public int Id { get; set; }
        public string ExternalRequestId { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        /// <summary>
        /// int.MinValue leaves te_terminal_type out of the UPDATE.
        /// </summary>
        public int TerminalType { get; set; }
        /// <summary>
        /// A TerminalBaseType value.
        /// </summary>
        public int BaseType { get; set; }
        public bool Blocked { get; set; }
        public string ProviderId { get; set; }
        public string ProviderName { get; set; }
        public Guid? ModelId { get; set; }
        public string ModelName { get; set; }
        public Guid? PlatformId { get; set; }
        public string PlatformName { get; set; }
        public Guid? BoardId { get; set; }
        public string BoardName { get; set; }
        /// <summary>
        /// int.MinValue leaves te_status out of the UPDATE.
        /// </summary>
        public int Status { get; set; }
        public string IsoCode { get; set; }
        public string VendorId { get; set; }
        /// <summary>
        /// te_ven_id: written from @VendorIdNumber, read back as VenId.
        /// </summary>
        public int VendorIdNumber { get; set; }
        /// <summary>
        /// Has no storage of its own: setting VenId from a read row sets VendorIdNumber. A row read
        /// back therefore carries te_ven_id in the property the write parameter uses.
        /// </summary>
        public int VenId
        {
            get { return VendorIdNumber; }
            set { VendorIdNumber = value; }
        }
        /// <summary>
        /// TerminalInDto sends this, but GetTerminalOutDto has no property of this name.
        /// </summary>
        public string Denomination { get; set; }
        public string MultiDenomination { get; set; }
        public string Program { get; set; }
        /// <summary>
        /// te_registration_code: written from @TaxRegistration, read back as RegistrationCode.
        /// </summary>
        public string TaxRegistration { get; set; }
        /// <summary>
        /// The same alias pattern as VenId, forwarding to TaxRegistration.
        /// </summary>
        public string RegistrationCode
        {
            get { return TaxRegistration; }
            set { TaxRegistration = value; }
        }
        /// <summary>
        /// A request sends this as a percentage and the repository stores a fraction: 95.5 becomes
        /// 95.5 / 100 = 0.955.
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
        /// Groups a terminal's configurations; an update renames every terminal with the same
        /// master id.
        /// </summary>
        public int MasterId { get; set; }
        public int ChangeId { get; set; }
        public int CommunicationType { get; set; }
        public int? MultiseatId { get; set; }
        /// <summary>
        /// TerminalInDto has no CreationDate, so no write request supplies it through a by-name
        /// copy.
        /// </summary>
        public DateTime? CreationDate { get; set; }
        public DateTime? ManufactureDate { get; set; }
        public decimal? EquityPercentage { get; set; }
        public decimal? EquityPercentage2 { get; set; }
        public decimal? EquityFixAmount { get; set; }
        /// <summary>
        /// Written to te_chk_equity_percentage; GetTerminalOutDto has no property of this name.
        /// </summary>
        public bool? Participation { get; set; }
        /// <summary>
        /// A CollectionType value held as a decimal; MANUAL is 1.
        /// </summary>
        public decimal? CollectionType { get; set; }
        /// <summary>
        /// The SAS and AFT settings travel between requests and the repository only;
        /// GetTerminalOutDto carries none of them.
        /// </summary>
        public int? SasFlag { get; set; }
        public string SasVersion { get; set; }
        public bool? SasVersionEdit { get; set; }
        public bool? AftEnabled { get; set; }
        public string AuthenticationSignature { get; set; }
        /// <summary>
        /// Nullable here, though TerminalInDto.ActivationDate is not; that request's
        /// DateTime.MinValue is replaced by the database clock before validation.
        /// </summary>
        public DateTime? ActivationDate { get; set; }
        public DateTime? ReplacementDate { get; set; }
        public DateTime? RetirementDate { get; set; }
        public DateTime? RetirementRequested { get; set; }
        /// <summary>
        /// Only UpdateRequestExternalIdTerminalInDto and its ChangeTerminalInDto subclass have a
        /// VenueId, so a by-name copy from an insert request leaves this null.
        /// </summary>
        public int? VenueId { get; set; }
    }
}
