/*
 * Base for every terminal entity: a flat set of settable properties covering identity, vendor,
 * cabinet, game and equity data. Derived classes such as SasHost pick TerminalType in their own
 * constructors, while this base constructor, running first, sets BaseType to GamingTerminal.
 * Nullable properties tell an unset value apart from zero or false, which the non-nullable ones
 * cannot do.
 */
using System;
using Bralavia.Business.Terminal.Domain.Enums;

namespace Bralavia.Business.Terminal.Domain.Entities
{
    public abstract class Terminal
    {
        public int Id { get; set; }
        public string ExternalRequestId { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        /// <summary>
        /// Not set here; a subclass must assign it, since the enum default of 0 matches no
        /// TerminalTypes member.
        /// </summary>
        public TerminalTypes TerminalType { get; set; }
        public TerminalBaseType BaseType { get; set; }
        public bool Blocked { get; set; }
        public string ProviderName { get; set; }
        /// <summary>
        /// Reads ACTIVE, the enum's 0 value, until something assigns it.
        /// </summary>
        public TerminalStatusType Status { get; set; }
        public string IsoCode { get; set; }
        public string VendorId { get; set; }
        public int VendorIdNumber { get; set; }
        public string Denomination { get; set; }
        public string Program { get; set; }
        public string TaxRegistration { get; set; }
        /// <summary>
        /// Null means no value was given, unlike a plain decimal, which would read 0.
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
        public string NumberLines { get; set; }
        public int GameType { get; set; }
        public string GameTheme { get; set; }
        /// <summary>
        /// Three-state flags: null means unspecified, which is distinct from false.
        /// </summary>
        public bool? CashableEmission { get; set; }
        public bool? PromotionalEmission { get; set; }
        public bool? AllowedRedemption { get; set; }
        public decimal? MaxAllowedTi { get; set; }
        public decimal? MaxAllowedTo { get; set; }
        public decimal? MinDenomination { get; set; }
        public decimal? MinAllowedTi { get; set; }
        public bool? AllowTruncate { get; set; }
        public string MachineSerialNumber { get; set; }
        public long MeterDeltaId { get; set; }
        public long? AssetNumber { get; set; }
        public long? MachineAssetNumber { get; set; }
        public string MasterId { get; set; }
        public int ChangeId { get; set; }
        public int CommunicationType { get; set; }
        public bool CoinCollection { get; set; }
        public int? MultiseatId { get; set; }
        public DateTime? CreationDate { get; set; }
        public DateTime? ManufacturingDate { get; set; }
        public decimal? EquityPercentage { get; set; }
        public decimal? EquityPercentage2 { get; set; }
        public decimal? EquityFixAmount { get; set; }
        public Guid? PlatformId { get; set; }
        public string PlatformName { get; set; }
        public Guid? BoardId { get; set; }
        public string BoardName { get; set; }
        public decimal? MinBet { get; set; }

        /// <summary>
        /// Protected, so only subclasses can create terminals; it runs before their constructor
        /// bodies, which may overwrite what it sets.
        /// </summary>
        protected Terminal()
        {
            BaseType = TerminalBaseType.GamingTerminal;
        }
    }
}
