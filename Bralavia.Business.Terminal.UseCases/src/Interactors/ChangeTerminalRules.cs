/*
 * Builds the list of checks applied to a ChangeTerminalInDto. Each rule pairs a check method from
 * ChangeTerminalValidations with the message reported when that check fails. Messages are looked
 * up through Resource.String by key, except for the currency rule, whose text is written inline.
 * The constructor registers all rules, so the object holds its full rule list as soon as it is
 * built.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    /// <summary>
    /// The Validation member comes from the Rules base class; this class only fills it with checks.
    /// </summary>
    public class ChangeTerminalRules : Rules<ChangeTerminalInDto>
    {
        /// <summary>
        /// Held as the concrete type so that Configure can reach the check methods by name.
        /// </summary>
        private readonly ChangeTerminalValidations _validations;

        public ChangeTerminalRules(IValidations<ChangeTerminalInDto> validations)
        {
            // Because of the cast, only a ChangeTerminalValidations instance is accepted; any
            // other IValidations implementation throws InvalidCastException here. A null argument
            // passes the cast and fails when Configure binds the first check.
            _validations = (ChangeTerminalValidations)validations;
            // Must run after _validations is set, since every rule binds a method of that object.
            Configure();
        }
        
        /// <summary>
        /// Registers every rule in one fluent chain, with each AddRule call made on what the
        /// previous call returned. The order of the calls below is the order of registration.
        /// </summary>
        public void Configure()
        {
            // Each check is passed as a method group bound to _validations. The checks therefore
            // run on the object whose constructor received the terminal repository and the two
            // services. The currency rule passes its message as literal text, so that message does
            // not depend on what Resource.String returns.
            Validation
                .AddRule(_validations.ValidateTerminalUpdateExists, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TERMINAL_NOT_EXIST"))
                .AddRule(_validations.ValidateBaseType,             Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_BASETYPE_NOT_DECLARED"))
                .AddRule(_validations.ValidateTerminalName,         Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_LENGTH_NAME"))
                .AddRule(_validations.ValidateExternalRequestId,    Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNAL_REQUEST_ID_NOT_DECLARED"))
                .AddRule(_validations.ValidateProviderId,           Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_PROVIDER_NOT_DECLARED"))
                .AddRule(_validations.ValidateProviderIdExists,  Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_PROVIDER_NAME_NOT_EXIST"))
                .AddRule(_validations.ValidateExternalID,           Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNALID_LENGTH"))
                .AddRule(_validations.ValidateTheoreticalPayout,    Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_THERORICAL_PAYPUT_VALUE"))
                .AddRule(_validations.ValidateJackpotContribution,  Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_JACKPOT_CONTRIBUTION"))
                .AddRule(_validations.ValidateMaxBet,               Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MAX_BET"))
                .AddRule(_validations.ValidateTopAward,             Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TOP_AWARD"))
                .AddRule(_validations.ValidateMeterDeltaId,         Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_METERDELTA_NEGATIVE"))
                .AddRule(_validations.ValidateAssetNumber,          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_ASSET_NUMBER_NEGATIVE"))
                .AddRule(_validations.ValidateMachineAssetNumber,   Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_ASSET_MACHINE_NEGATIVE"))
                .AddRule(_validations.ValidateMultiseat,            Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MULTUSEATS"))
                .AddRule(_validations.ValidateSerialNumber,         Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_SERIAL_NUMBER_LENGTH"))
                .AddRule(_validations.ValidateTitoFieldsAreEmpty,            Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_FILEDS_NEEDED"))
                .AddRule(_validations.ValidateTitoFieldsAreNotEmpty,        Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_FILEDS"))
                .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTo,  Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_MAXIUM_RETURNS"))
                .AddRule(_validations.ValidateTitoTiquetRangeMaxAllowedTi,  Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_MAXIUM_ACCEPTS"))
                .AddRule(_validations.ValidateTitoTiquetRangeMinAllowedTi,  Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_MINIMUM_ACCEPTS"))
                .AddRule(_validations.ValidateTaxRegistration,               Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TAX_REGISTRATION_NEEDED"))
                .AddRule(_validations.ValidateEquityPercentage,              Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EQUITITY_PCT_HIGHER_ZERO"))
                .AddRule(_validations.ValidateEquityPercentage2,             Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_SECOND_EQUITITY_PCT_HIGHER_ZERO"))
                .AddRule(_validations.ValidateEquityFixedAmount,             Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EQUITITY_AMOUNT"))
                .AddRule(_validations.ValidateTitoCoinColectionIsFalse,      Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_COINCOLLECTION_FALSE"))
                .AddRule(_validations.ValidateGameType,                   Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_GAMETYPE_INCORRECT"))
                .AddRule(_validations.ValidateDenomination,               Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DENOMINATION_DEFINED_BY_SERVER"))
                .AddRule(_validations.ValidateMultiDenomination,          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MINIMUM_TITO_MUKTIDENOMINATION_NOT_EXIST"))
                .AddRule(_validations.ValidateManuFacturingDate,          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MANUFECTURING_NOT_INFORMED"))
                .AddRule(_validations.ValidatePendingCollection,          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_HAS_PENDING_COLLECTION"))
                .AddRule(_validations.ValidateRetirementDate,             Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATE_GREATER_THEN_TOMORROW"))
                .AddRule(_validations.ValidateRetirementDate2,            Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATE_GREATER_ORIGINAL_RETINEMENT_DATE"))
                .AddRule(_validations.ValidateRetirementDate3,            Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATE_GREATER_THAN_LAST_PLAY_SESSION"))
                .AddRule(_validations.ValidateDataTaxRegistration,     Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TAXREGISTRATION_FORMAT_NOT_CORRECT"))
                .AddRule(_validations.ValidateCollectionType,          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_COLLECTIONTYPE_NOT_INFORMED"))
                .AddRule(_validations.ValidateHasCashierGeneratedMovements, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_COLLECTIONTYPE_HAS_ACTIVITY"))
                .AddRule(_validations.ValidateVenues,                       Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_VENUEID_NOT_NEGATIVE"))
                .AddRule(_validations.ValidateWAP,                          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_WAP"))
                .AddRule(_validations.ValidateCurrency,                     "It is not possible to change the currency of the game terminal if it has already had game sessions.\\n" +
                                                                                "To be able to change the currency, follow these steps: \\n" +
                                                                                    "1.Click \"Change game/config.\" for the terminal.This step will start a new configuration.\\n" +
                                                                                    "2.Change the currency of the terminal.")
                .AddRule(_validations.ValidateMoveToAnotherVenue,           Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_CHANGE_EGM_TO_ANOTHER_VENUE"))
                .AddRule(_validations.ValidateMoveToAnotherVenue2,          Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_CHANGE_EGM_TO_ANOTHER_VENUE_WITH_COLLECTION"))
                .AddRule(_validations.ValidateModel,                        Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MODEL_NOT_CORRECT"))
                .AddRule(_validations.ValidateIsoCode,                      Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_CURRENCY_NOT_VALID"))
                .AddRule(_validations.ValidateBank,                         Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_BANK_NOT_EXIST"))
                .AddRule(_validations.ValidateVendor,                       Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_MINIMUM_TITO_VENDOR_NOT_EXIST"));
        }
    }
}
