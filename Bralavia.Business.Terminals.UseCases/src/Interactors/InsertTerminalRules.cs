/*
 * Assembles the rule set that a terminal-insert DTO must pass. The constructor receives the
 * validations through the IValidations interface, casts them to the concrete
 * InsertTerminalValidations so its methods can be named, and calls Configure. Configure pairs each
 * validation method with the message reported when that method fails, and registers the pairs on
 * the inherited Validation object in one chain. Besides the checks it shares with
 * UpdateTerminalRules, this set also checks denomination, minimum denomination and contract type.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
    public class InsertTerminalRules : Rules<InsertTerminalInDto>
    {
        /// <summary>
        /// Held as the concrete type so Configure can reference its validation methods directly as
        /// rule delegates.
        /// </summary>
        private readonly InsertTerminalValidations _validations;

        public InsertTerminalRules(IValidations<InsertTerminalInDto> validations)
        {
            // Any IValidations implementation that is not an InsertTerminalValidations (or a
            // subclass) makes this cast throw InvalidCastException, so construction fails before
            // any rule is registered.
            _validations = (InsertTerminalValidations)validations;
            // Rules are registered during construction, so a new instance can validate right away
            // without a separate Configure call.
            Configure();
        }

        /// <summary>
        /// Public because IRules requires it; the constructor has already run it once by the time a
        /// caller gets the instance.
        /// </summary>
        public void Configure()
        {
            // AddRule returns the validator, so the registrations chain in the listed order; each
            // message belongs only to the method on its own line.
            Validation
                .AddRule(_validations.ValidateTerminalName, "Name must be informed and the lenght must be less than 40 characters")
                .AddRule(_validations.ValidateExternalRequestId, "The External Request Id must be informed")
                .AddRule(_validations.ValidateProviderID, "Provider must be informed")
                .AddRule(_validations.ValidateProviderIdExists,"Provider does not exist")
                .AddRule(_validations.ValidateExternalID, "ExternalId must be less than 40 characters")
                .AddRule(_validations.ValidateTheoreticalPayout, "The Theoretical Payot it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateJackpotContribution, "The Jackpot contribution it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateMaxBet, "Max Bet value must be between 0 and 100.000.000")
                .AddRule(_validations.ValidateTopAward, "Top Award value must be between 0 and 100.000.000.000")
                .AddRule(_validations.ValidateMeterDeltaId, "MeterDelta must be a non negative value")
                .AddRule(_validations.ValidateAssetNumber, "Asset number must be a non negative value")
                .AddRule(_validations.ValidateMachineAssetNumber, "MachineAsset number must be a non negative value")
                .AddRule(_validations.ValidateMultiseat, " the values for multiseat are.")
                .AddRule(_validations.ValidateSerialNumber, "The Serial Number lenght must be under 50 characters")
                .AddRule(_validations.ValidateDenomination, "Denomination values are defined by serevr")
                .AddRule(_validations.ValidateMinDenomination, "The minimum Tito the terminal accepts must be equal or above 0")
                .AddRule(_validations.ValidateContractType, "Contract types are defined by server")
                .AddRule(_validations.ValidateTitoFieldsAreEmpty, "In a non Tito environment the following fields must be empty: cashableEmission, PromotionalEmissio, AllowedRedemption, MaxAllowedTi, MaxAllowedTo, MinDenomination, MinAllowedTi, AllowTruncate")
                .AddRule(_validations.ValidateTitoFieldsAreNotEmpty, "In a Tito environment the following fields Must be Informed: cashableEmission, PromotionalEmissio, AllowedRedemption, AllowTruncate, CoinCollection ")
                .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTo, "The maximum Tito the terminal returns must be a value above 0")
                .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTi, "The maximum Tito the terminal accepts must be a value above 0 ")
                .AddRule(_validations.ValidateTitoTiquetRangeMinAllowedTi, "The minimum Tito the terminal returns must be equal or above 0")
                .AddRule(_validations.ValidateTaxRegistration, "The Tax registration must be informed")
                .AddRule(_validations.ValidateEquityPercentage, "The Equity percentage it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateEquityPercentage2, "The second Equity percentage it's a percentage and must be between 0 and 100")
                .AddRule(_validations.ValidateEquityFixedAmount, "The Equity fixed Amount must be between 0 and 1000")
                .AddRule(_validations.ValidateTitoCoinColectionIsFalse, "In a non Tito environment CoinCollection field must be false ")
                .AddRule(_validations.ValidateGameType, "Incorrect GameType");
        }
    }
}
