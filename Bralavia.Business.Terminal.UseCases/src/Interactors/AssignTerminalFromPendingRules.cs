/*
 * Builds the two checks for assigning a terminal from a pending record, serial number and external
 * id, and pairs each with a localized message on the inherited Validation set when the object is
 * constructed.
 */
using System;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class AssignTerminalFromPendingRules : Rules<AssignTerminalFromPendingInDto>
    {
        private readonly AssignTerminalFromPendingValidations _validations;

        public AssignTerminalFromPendingRules(IValidations<AssignTerminalFromPendingInDto> validations)
        {
            // This explicit cast throws InvalidCastException if the injected object is any other
            // IValidations implementation.
            _validations = (AssignTerminalFromPendingValidations)validations;
            Configure();
        }

        public void Configure()
        {
            Validation
                .AddRule(_validations.ValidateSerialNumber, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_SERIAL_NUMBER_LENGTH"))
                .AddRule(_validations.ValidateExternalId, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNALID_LENGTH"));
        }
    }
}
