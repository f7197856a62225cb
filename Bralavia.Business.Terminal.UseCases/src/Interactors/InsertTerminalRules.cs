/*
 * Builds the set of validation rules for inserting a terminal. The constructor receives the
 * validations object for the insert request, keeps it as its concrete validator type and then
 * calls Configure. Configure pairs each validator method with a message from Resource.String and
 * passes each pair to AddRule on Validation, chaining the calls. Running the rules and reporting
 * failures happen elsewhere; this class only decides which checks apply and which message goes
 * with each.
 */
using System;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    /// <summary>
    /// Rule set bound to the insert input DTO; the generic argument ties it to validators for that
    /// same DTO type.
    /// </summary>
    public class InsertTerminalRules : Bralavia.Business.Terminal.UseCases.Interfaces.Rules<Bralavia.Business.Terminal.Interfaces.Dtos.InsertTerminalInDto>
    {
        /// <summary>
        /// Held as the concrete InsertTerminalValidations type, and Configure takes every method
        /// group it registers from this field.
        /// </summary>
        private readonly Bralavia.Business.Terminal.UseCases.Validators.InsertTerminalValidations _validations;
        /// <summary>
        /// The parameter is the interface type, but only an InsertTerminalValidations instance, or
        /// a subclass of it, gets past the cast below.
        /// </summary>
        public InsertTerminalRules(Bralavia.Business.Terminal.UseCases.Validators.IValidations<Bralavia.Business.Terminal.Interfaces.Dtos.InsertTerminalInDto> validations)
        {
            // An explicit cast, so any other IValidations implementation throws
            // InvalidCastException here; a null argument passes the cast and is stored as null.
            _validations = (Bralavia.Business.Terminal.UseCases.Validators.InsertTerminalValidations)validations;

            // Must run after the field is set, since Configure reads _validations; the rules are
            // in place as soon as construction finishes.
            Configure();
        }

        /// <summary>
        /// Public, but the constructor already calls it; calling it again passes the same rule and
        /// message pairs to AddRule a second time.
        /// </summary>
        public void Configure()
        {
            // Each AddRule call returns an object that AddRule can be called on again, which is
            // what lets the registrations chain in the order written, starting with the name
            // check. Every message is fetched from Resource.String at this point, so the text is
            // resolved once per instance rather than each time a rule is checked.
            Validation
               .AddRule(_validations.ValidateTerminalName, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_LENGTH_NAME"))
               .AddRule(_validations.ValidateBaseType, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_BASETYPE_NOT_DECLARED"))
               .AddRule(_validations.ValidateExternalRequestId, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNAL_REQUEST_ID_NOT_DECLARED"))
               .AddRule(_validations.ValidateProviderId, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_PROVIDER_NOT_DECLARED"))
               .AddRule(_validations.ValidateProviderIdExists, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_PROVIDER_NAME_NOT_EXIST"))
               .AddRule(_validations.ValidateExternalID, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNALID_LENGTH"))
               .AddRule(_validations.ValidateTheoreticalPayout, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_THERORICAL_PAYPUT_VALUE"))
               .AddRule(_validations.ValidateJackpotContribution, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_JACKPOT_CONTRIBUTION"))
               .AddRule(_validations.ValidateMaxBet, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MAX_BET"))
               .AddRule(_validations.ValidateTopAward, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TOP_AWARD"))
               .AddRule(_validations.ValidateMeterDeltaId, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_METERDELTA_NEGATIVE"))
               .AddRule(_validations.ValidateAssetNumber, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_ASSET_NUMBER_NEGATIVE"))
               .AddRule(_validations.ValidateMachineAssetNumber, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_ASSET_MACHINE_NEGATIVE"))
               .AddRule(_validations.ValidateMultiseat, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MULTUSEATS"))
               .AddRule(_validations.ValidateSerialNumber, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_SERIAL_NUMBER_LENGTH"))
               .AddRule(_validations.ValidateDenomination, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DENOMINATION_DEFINED_BY_SERVER"))
               .AddRule(_validations.ValidateMultiDenomination, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MINIMUM_TITO_MUKTIDENOMINATION_NOT_EXIST"))
               .AddRule(_validations.ValidateMinDenomination, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MINIMUM_TITO_EQUAL_OR_ABOVE_ZERO"))
               .AddRule(_validations.ValidateContractType, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_CONTRACT_TYPE_DEFINED_BY_SERVER"))
               .AddRule(_validations.ValidateTitoFieldsAreEmpty, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_FILEDS_NEEDED"))
               .AddRule(_validations.ValidateTitoFieldsAreNotEmpty, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_FILEDS"))
               .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTo, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_MAXIUM_RETURNS"))
               .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTi, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_MAXIUM_ACCEPTS"))
               .AddRule(_validations.ValidateTitoTiquetRangeMinAllowedTi, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_MINIMUM_ACCEPTS"))
               .AddRule(_validations.ValidateTaxRegistration, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TAX_REGISTRATION_NEEDED"))
               .AddRule(_validations.ValidateEquityPercentage, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EQUITITY_PCT_HIGHER_ZERO"))
               .AddRule(_validations.ValidateEquityPercentage2, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_SECOND_EQUITITY_PCT_HIGHER_ZERO"))
               .AddRule(_validations.ValidateEquityFixedAmount, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EQUITITY_AMOUNT"))
               .AddRule(_validations.ValidateTitoCoinColectionIsFalse, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_COINCOLLECTION_FALSE"))
               .AddRule(_validations.ValidateGameType, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_GAMETYPE_INCORRECT"))
               .AddRule(_validations.ValidateModel, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MODEL_NOT_CORRECT"))
               .AddRule(_validations.ValidateDataTaxRegistration, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TAXREGISTRATION_FORMAT_NOT_CORRECT"))
               .AddRule(_validations.ValidateIsoCode, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_CURRENCY_NOT_VALID"))
               .AddRule(_validations.ValidateBank, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_BANK_NOT_EXIST"))
               .AddRule(_validations.ValidateVendor, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MINIMUM_TITO_VENDOR_NOT_EXIST"));
        }
    }
}
