/*
 * Predicates that check a TerminalInDto field by field, each returning true when the value is
 * acceptable. Length and range checks stand alone, while some rules consult collaborators on each
 * call. The terminal common services decide whether TITO behaviour is on and whether a game type
 * is valid, the general parameters gate the tax-registration rule and the repository confirms the
 * provider. A null DTO returns false except in ValidateMaxBet and ValidateTopAward, which pass;
 * the TITO and tax rules pass it when their condition leaves the check off, and
 * ValidateProviderIdExists throws.
 */
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.ExtensionMethods;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class TerminalValidations
    {
        protected readonly ITerminalRepository _TerminalRepository;
        protected readonly IGeneralParamServices _generalParamServices;
        protected readonly ITerminalCommonServices _terminalCommonServices;

        public TerminalValidations(ITerminalRepository TerminalRepository,
            IGeneralParamServices generalParamServices,
            ITerminalCommonServices TerminalCommonServices)
        {
            _TerminalRepository = TerminalRepository;
            _generalParamServices = generalParamServices;
            _terminalCommonServices = TerminalCommonServices;
        }

        public bool ValidateExternalRequestId(TerminalInDto Terminal)
        {
            return Terminal != null && !Terminal.ExternalRequestId.IsNullOrEmpty();
        }
        
        public bool ValidateTerminalName(TerminalInDto Terminal)
        {
            // An empty name fails, and the length cap is inclusive, so 40 characters pass and 41
            // fail.
            return Terminal != null && !Terminal.Name.IsNullOrEmpty()
                && Terminal.Name.Length <= 40;
        }

        public bool ValidateProviderID(TerminalInDto Terminal)
        {
            return Terminal != null && !Terminal.ProviderId.IsNullOrEmpty()
                && Terminal.ProviderId.Length <= 40;
        }

        public bool ValidateProviderIdExists(TerminalInDto Terminal)
        {
            // The outcome rests entirely on the repository's answer for this ProviderId.
            return _TerminalRepository.ProviderExists(Terminal.ProviderId);
        }
        
        public bool ValidateTitoFieldsAreEmpty(TerminalInDto Terminal)
        {

            bool isValid = true;
            // Applies only with TITO behaviour off. All eight TITO fields, from the emissions to
            // AllowTruncate, must then be null, and with TITO on the rule always passes.
            if (!_terminalCommonServices.IsTITOBehaviour())
            {
                isValid =
                    Terminal != null
                    && Terminal.CashableEmission == null
                    && Terminal.PromotionalEmission == null
                    && Terminal.AllowedRedemption == null
                    && Terminal.MaxAllowedTi == null
                    && Terminal.MaxAllowedTo == null
                    && Terminal.MinDenomination == null
                    && Terminal.MinAllowedTi == null
                    && Terminal.AllowTruncate == null;
            }
            return isValid;
        }

        public bool ValidateTitoFieldsAreNotEmpty(TerminalInDto Terminal)
        {
            bool isValid = true;
            // The mirror rule for TITO on: the emissions, redemption, CoinCollection and
            // AllowTruncate must be set, while the ticket range fields stay optional and are
            // checked by the range rules below.
            if (_terminalCommonServices.IsTITOBehaviour())
            {
                isValid =   Terminal != null
                    && Terminal.CashableEmission != null
                    && Terminal.PromotionalEmission != null
                    && Terminal.AllowedRedemption != null
                    && Terminal.CoinCollection != null
                    && Terminal.AllowTruncate != null;
            }
            return isValid;
        }
        
        public bool ValidateTitoCoinColectionIsFalse(TerminalInDto Terminal)
        {
            // Outside TITO behaviour CoinCollection must be false.
            return _terminalCommonServices.IsTITOBehaviour() || (Terminal != null && Terminal.CoinCollection != true);
        }

        public bool ValidateExternalID(TerminalInDto Terminal)
        {
            // ExternalId is optional; when present it may hold up to 40 characters.
            return Terminal != null &&
                (Terminal.ExternalId == null ||
                    (Terminal.ExternalId.Length <= 40));
        }

        public bool ValidateTheoreticalPayout(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            // A missing payout is read as 0 and passes; 0 to 100 inclusive passes, so 100 passes
            // and 100.5 fails.
            return ((Terminal.TheoreticalPayout ?? 0)
                .IsPercentage(100));
        }

        public bool ValidateJackpotContribution(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return ((Terminal.JackpotContribution ?? 0)
                .IsPercentage(100));
        }


        public bool ValidateTaxRegistration(TerminalInDto Terminal)
        {
            // With the ExternalProtocol Enabled parameter true, TaxRegistration is required;
            // otherwise every DTO, even a null one, passes.
            if (_generalParamServices.GetBoolean("ExternalProtocol", "Enabled", false))
            {
                return Terminal != null && !Terminal.TaxRegistration.IsNullOrEmpty();
            }
            return true;
        }

        public bool ValidateTitoTiquetRangeMaxAllowedTi(TerminalInDto Terminal)
        {
            bool isValid = true;
            if (_terminalCommonServices.IsTITOBehaviour())
            {
                // With TITO on, the ticket range is optional as a whole, so all three range fields
                // null passes. Once any is set, MaxAllowedTi must be above 0; MaxAllowedTi null
                // with MaxAllowedTo 5 fails here.
                if (Terminal != null && Terminal.MaxAllowedTi == null && Terminal.MaxAllowedTo == null && Terminal.MinAllowedTi == null)
                {
                    return isValid;
                }
                else if (Terminal != null && (Terminal.MaxAllowedTi != null && Terminal.MaxAllowedTi > 0))
                {
                    return isValid;
                }
                isValid = false;
            }
            return isValid;
        }

        public bool ValidateTitoTiquetRangeMaxAllowedTo(TerminalInDto Terminal)
        {
            bool isValid = true;
            if (_terminalCommonServices.IsTITOBehaviour())
            {
                if (Terminal != null && Terminal.MaxAllowedTi == null && Terminal.MaxAllowedTo == null && Terminal.MinAllowedTi == null)
                {
                    return isValid;
                }
                else if (Terminal != null && (Terminal.MaxAllowedTo != null && Terminal.MaxAllowedTo > 0))
                {
                    return isValid;
                }
                isValid = false;
            }
            return isValid;
        }

        public bool ValidateTitoTiquetRangeMinAllowedTi(TerminalInDto Terminal)
        {
            bool isValid = true;
            if (_terminalCommonServices.IsTITOBehaviour())
            {
                if (Terminal != null && Terminal.MaxAllowedTi == null && Terminal.MaxAllowedTo == null && Terminal.MinAllowedTi == null)
                {
                    return isValid;
                }
                else if (Terminal != null && (Terminal.MinAllowedTi != null && Terminal.MinAllowedTi >= 0))
                {
                    return isValid;
                }
                isValid = false;
            }
            return isValid;
        }
        
        public bool ValidateManuFacturingDate(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return Terminal.ManufacturingDate == null; 
        }

        public bool ValidateEquityPercentage(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return ((Terminal.EquityPercentage ?? 0)
                .IsPercentage(100));
        }


        public bool ValidateEquityPercentage2(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return ((Terminal.EquityPercentage2 ?? 0)
                .IsPercentage(100));
        }

        public bool ValidateEquityFixedAmount(TerminalInDto Terminal)
        {
            int _maxFixedAmount = 1000;
            if (Terminal == null)
            {
                return false;
            }
            // && binds tighter than ||, so this reads as null, or 0 to 1000 inclusive: 1000
            // passes, while 1001 and -1 fail.
            return Terminal.EquityFixAmount == null
                || Terminal.EquityFixAmount >= 0 && Terminal.EquityFixAmount <= _maxFixedAmount;
        }

        public bool ValidateMaxBet(TerminalInDto Terminal)
        {
            int _maxBetMaximum =  100000000;
            if (Terminal == null)
            {
                return true;
            }
            else if(Terminal.MaxBet == null)
            {
                return true;
            }

            // The upper limit is exclusive, so 99999999 passes and 100000000 fails; negative bets
            // fail too.
            return Terminal.MaxBet >= 0 && Terminal.MaxBet < _maxBetMaximum;
        }

        public bool ValidateTopAward(TerminalInDto Terminal)
        {
            long _topAwardMaximum = 100000000000;
            if (Terminal == null)
            {
                return true;
            }
            else if(Terminal.TopAward == null)
            {
                return true;
            }
            
            // Same pattern as MaxBet, with an exclusive limit held in a long because it is beyond
            // int range.
            return Terminal.TopAward >= 0 && Terminal.TopAward < _topAwardMaximum;
        }
        
        public bool ValidateMeterDeltaId(TerminalInDto Terminal)
        {
            // Zero passes, while any negative id fails.
            return Terminal != null && Terminal.MeterDeltaId >= 0;
        }
        
        public bool ValidateAssetNumber(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            // Null means not set and passes, zero is accepted and negatives fail; the next two
            // rules follow the same pattern.
            return Terminal.AssetNumber == null || Terminal.AssetNumber >= 0;
        }

        public bool ValidateMachineAssetNumber(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return Terminal.MachineAssetNumber == null || Terminal.MachineAssetNumber >= 0;
        }
        
        public bool ValidateMultiseat(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return Terminal.MultiseatId == null || Terminal.MultiseatId >= 0;
        }
        
        public bool ValidateSerialNumber(TerminalInDto Terminal)
        {
            // The serial number is optional here and capped at 50 characters, unlike the
            // 40-character caps on name, provider and external id.
            return Terminal != null && (Terminal.SerialNumber == null || Terminal.SerialNumber.Length <= 50);
        }

        public bool ValidateGameType(TerminalInDto Terminal)
        {
            // Whether the game type is valid is decided entirely by the common services.
            return Terminal != null && _terminalCommonServices.IsValidGameType(Terminal.GameType);
        }

        public bool ValidateMinDenomination(TerminalInDto Terminal)
        {
            if (Terminal == null)
            {
                return false;
            }

            return Terminal.MinDenomination == null || Terminal.MinDenomination >= 0;
        }
    }
}
