/*
 * Registers a single rule, the IdMoreThanZero check, with the message "Id is mandatory"; the cast
 * throws InvalidCastException unless the validations are PublicGetTerminalByIdValidations.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class PublicGetTerminalByIdRules : Rules<GetTerminalByIdInDto>
    {
        private readonly PublicGetTerminalByIdValidations _validations;

        public PublicGetTerminalByIdRules(IValidations<GetTerminalByIdInDto> validations)
        {
            _validations = (PublicGetTerminalByIdValidations)validations;
            Configure();
        }

        public void Configure()
        {
            Validation
                .AddRule(_validations.IdMoreThanZero, "Id is mandatory");
        }
    }
}
