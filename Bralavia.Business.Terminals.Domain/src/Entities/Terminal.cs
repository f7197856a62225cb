/*
 * Abstract base for terminal records, holding identity, vendor, contract, game, ticket limit,
 * meter and asset data as plain mutable properties with no validation. A derived type's
 * construction runs this base constructor first, which sets BaseType to GamingTerminal. The
 * derived constructor, as in SasHost, then sets TerminalType. Both values stay writable, so
 * callers can overwrite either afterwards. Nullable properties can tell a value that was never set
 * apart from zero or false, while non-nullable ones such as BankId or ContractId read as zero when
 * unset.
 */
using System;
using Bralavia.Business.Terminals.Domain.Enums;

namespace Bralavia.Business.Terminals.Domain.Entities;

public abstract class Terminal
{
    public int Id { get; set; }
    public string ExternalRequestId { get; set; }
    public string Name { get; set; }
    public string ExternalId { get; set; }
    /// <summary>
    /// Not set by this class: unless a derived constructor or caller assigns it, it keeps the enum
    /// default of 0, which is not a named TerminalTypes member.
    /// </summary>
    public TerminalTypes TerminalType { get; set; }
    public TerminalBaseType BaseType { get; set; }
    public bool Blocked { get; set; }
    public string ProviderId { get; set; }
    public TerminalStatusType Status { get; set; }
    public string IsoCode { get; set; }
    public string VendorId { get; set; }
    public int VendorIdNumber { get; set; }
    public string Denomination { get; set; }
    public string Program { get; set; }
    public string TaxRegistration { get; set; }
    public decimal? TheoreticalPayout { get; set; }
    public int BankId { get; set; }
    public string FloorId { get; set; }
    public string SerialNumber { get; set; }
    public string CabinetType { get; set; }
    public decimal? JackpotContribution { get; set; }
    public int ContractType { get; set; }
    public int ContractId { get; set; }
    public string OrderNumber { get; set; }
    public string MachineId { get; set; }
    public int Position { get; set; }
    public decimal? TopAward { get; set; }
    public decimal? MaxBet { get; set; }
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

    /// <summary>
    /// Protected, so only derived types build terminals; this runs before the derived constructor
    /// body, so the derived class can rely on BaseType already being set.
    /// </summary>
    protected Terminal()
    {
        BaseType = TerminalBaseType.GamingTerminal;
    }
}
