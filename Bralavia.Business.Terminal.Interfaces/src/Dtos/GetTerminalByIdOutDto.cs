/*
 * Has the same eight properties, by name and type, as GetTerminalByIdResultDto, so the
 * repository's row copies straight into this answer.
 */
namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Public API view of one terminal.
    /// </summary>
    public class GetTerminalByIdOutDto
    {
        public int Id { get; set; }
        public string ProviderId { get; set; }
        public int TerminalType { get; set; }
        public int GameType { get; set; }
        public string Name { get; set; }
        public long? AssetNumber { get; set; }
        public string SerialNumber { get; set; }
        public bool OnlyRedeemable { get; set; }
    }
}
