/*
 * Checks that a get-terminal-by-id request has a positive Id: Id 1 passes, while Id 0 and negative
 * values fail.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
	using Bralavia.Core.ExtensionMethods;
	using Bralavia.Business.Terminal.Interfaces.Dtos;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;

	public class PublicGetTerminalByIdValidations : IValidations<GetTerminalByIdInDto>
	{
		public PublicGetTerminalByIdValidations()
		{
		}

		public bool IdMoreThanZero(GetTerminalByIdInDto getTerminalByIdInDto)
		{
			return getTerminalByIdInDto.Id > 0;
		}
	}
}
