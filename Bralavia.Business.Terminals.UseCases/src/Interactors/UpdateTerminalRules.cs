/*
 * Assembles the rule set that a terminal-update DTO must pass. The constructor casts the injected
 * IValidations to UpdateTerminalValidations and calls Configure, which registers each validation
 * method with its failure message on the inherited Validation object. The chain mirrors
 * InsertTerminalRules, except that denomination, minimum denomination and contract type are not
 * checked and the two provider rules carry different messages. Its DTO type is the one
 * UpdateTerminalInteractor validates.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
    /// <summary>
    /// Validation rules for a terminal update. Each rule is a
    /// predicate on the DTO paired with the message reported when it fails.
    /// </summary>
    public class UpdateTerminalRules : Rules<UpdateRequestExternalIdTerminalInDto>
    {
        /// <summary>
        /// Kept as the concrete type so Configure can name its validation methods.
        /// </summary>
        private readonly UpdateTerminalValidations _validations;

        public UpdateTerminalRules(IValidations<UpdateRequestExternalIdTerminalInDto> validations)
        {
            // Throws InvalidCastException when given any IValidations implementation that is not
            // an UpdateTerminalValidations.
            _validations = (UpdateTerminalValidations)validations;
            // Registering in the constructor means the instance is usable as soon as it is built.
            Configure();
        }

        /// <summary>
        /// Public to satisfy IRules; the constructor has already run it once.
        /// </summary>
        public void Configure()
        {
            // AddRule returns the validator, so the registrations chain in the listed order; a
            // message is tied only to the method on its own line.
            Validation
                .AddRule(_validations.ValidateTerminalName, "Name must be informed and the lenght must be less than 40 characters")
                .AddRule(_validations.ValidateExternalRequestId, "The External Request Id must be informed")
                .AddRule(_validations.ValidateProviderID, "Provider does not exist")
                .AddRule(_validations.ValidateProviderIdExists,"Provider Name has to exist")
                .AddRule(_validations.ValidateExternalID, "ExternalId must be less than 40 characters")
                .AddRule(_validations.ValidateTheoreticalPayout, "The Theoretical Payot it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateJackpotContribution, "The Jackpot contribution it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateMaxBet, "Max Bet value must be between 0 and 100.000.000")
                .AddRule(_validations.ValidateTopAward, "Top Award value must be between 0 and 100.000.000.000")
                .AddRule(_validations.ValidateMeterDeltaId, "MeterDelta must be a non negative value")
                .AddRule(_validations.ValidateAssetNumber, "Asset number must be a non negative value")
                .AddRule(_validations.ValidateMachineAssetNumber, "MachineAsset number must be a non negative value")
                .AddRule(_validations.ValidateMultiseat, "The values for multiseat are.")
                .AddRule(_validations.ValidateSerialNumber, "The Serial Number lenght must be under 50 characters")
                .AddRule(_validations.ValidateTitoFieldsAreEmpty, "In a non Tito environment the following fields must be empty: cashableEmission, PromotionalEmissio, AllowedRedemption, MaxAllowedTi, MaxAllowedTo, MinDenomination, MinAllowedTi, AllowTruncate")
                .AddRule(_validations.ValidateTitoFieldsAreNotEmpty, "In a Tito environment the following fields Must be Informed: cashableEmission, PromotionalEmissio, AllowedRedemption, AllowTruncate, CoinCollection ")
                .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTo, "The maximum Tito the terminal machine returns must be a value above 0")
                .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTi, "The maximum Tito the terminal machine accepts must be a value above 0 ")
                .AddRule(_validations.ValidateTitoTiquetRangeMinAllowedTi, "The minimum Tito the terminal machine returns must be equal or above 0")
                .AddRule(_validations.ValidateTaxRegistration, "The Tax registration must be informed")
                .AddRule(_validations.ValidateEquityPercentage, "The Equity percentage it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateEquityPercentage2, "The second Equity percentage it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateEquityFixedAmount, "The Equity fixed Amount must be between 0 and 1000")
                .AddRule(_validations.ValidateTitoCoinColectionIsFalse, "In a non Tito environment CoinCollection field must be false ")
                .AddRule(_validations.ValidateGameType, "Incorrect GameType");
        }
    }
}
