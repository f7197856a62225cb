/*
 * Each property matches GetTerminalByIdOutDto by name and type, so the public by-id lookup can
 * turn a row into its answer field for field.
 */
namespace Bralavia.Business.Terminal.Interfaces.Dtos.Internal
{
    /// <summary>
    /// The few terminal columns TerminalRepository.GetTerminalById(int) reads.
    /// </summary>
    public class GetTerminalByIdResultDto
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
