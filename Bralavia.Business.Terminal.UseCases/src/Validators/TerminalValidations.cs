/*
 * Checks a terminal create or update request field by field. Each public method returns true when
 * its rule holds. The rules take a TerminalInDto or an UpdateRequestExternalIdTerminalInDto. Many
 * apply only under a mode from ITerminalCommonServices or a flag from IGeneralParamServices, and
 * pass otherwise. Update rules that compare with stored data load the terminal by
 * ExternalRequestId through ITerminalRepository and pass when it is not found. ValidateModel,
 * ValidatePlatform, ValidateBoard and ValidateIsoCode write values back into the request, so the
 * order they are called in matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Terminal.Domain.Constants;
using Bralavia.Business.Terminal.Domain.Enums;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Filters;

namespace Bralavia.Business.Terminal.UseCases.Validators
{
    /// <summary>
    /// Every rule is independent and returns a bool instead of throwing, so a caller can run any
    /// subset and gather each failure separately.
    /// </summary>
    public class TerminalValidations
    {
        protected readonly ITerminalRepository _terminalRepository;
        protected readonly IGeneralParamServices _generalParamServices;
        protected readonly ITerminalCommonServices _terminalCommonServices;

        /// <summary>
        /// Vendor cache. It is null until the first ValidateVendor call and is then kept for the
        /// instance's lifetime, so vendors added later are not seen by this instance.
        /// </summary>
        protected Dictionary<long, string> vendors;

        /// <summary>
        /// Only stores the three services. No repository or parameter lookup happens until a rule
        /// is called.
        /// </summary>
        public TerminalValidations(
            ITerminalRepository terminalRepository, 
            IGeneralParamServices generalParamServices,
            ITerminalCommonServices terminalCommonServices
        )
        {
            _terminalRepository = terminalRepository;
            _generalParamServices = generalParamServices;
            _terminalCommonServices = terminalCommonServices;
        }

        /// <summary>
        /// Enum.IsDefined checks BaseType against the declared members of TerminalBaseType, so a
        /// number with no named member fails.
        /// </summary>
        public bool ValidateBaseType(TerminalInDto Terminal)
        {
            return Enum.IsDefined(typeof(TerminalBaseType), Terminal.BaseType);
        }

        public bool ValidateExternalRequestId(TerminalInDto Terminal)
        {
            // A null request or a null or empty ExternalRequestId fails.
            return Terminal != null && !Terminal.ExternalRequestId.IsNullOrEmpty();
        }

        public bool ValidateTerminalName(TerminalInDto Terminal)
        {
            // The name is required and may hold 1 to 40 characters. For example, a 41-character
            // name fails.
            return Terminal != null && !Terminal.Name.IsNullOrEmpty() && Terminal.Name.Length <= 40;
        }        

        public bool ValidateProviderId(TerminalInDto Terminal)
        {
            // Format only, with the same 1 to 40 character range as the name. Whether the provider
            // exists is checked by ValidateProviderIdExists.
            return Terminal != null && !Terminal.ProviderId.IsNullOrEmpty() && Terminal.ProviderId.Length <= 40;
        }

        public bool ValidateProviderIdExists(TerminalInDto Terminal)
        {
            // Asks the repository whether a provider with this id exists.
            return _terminalRepository.ProviderExists(Terminal.ProviderId);
        }

        public bool ValidateTitoFieldsAreEmpty(TerminalInDto Terminal)
        {
            bool _ok = true;

            // Outside TITO behaviour none of the TITO fields may be sent. Under TITO this rule
            // always passes.
            if (!_terminalCommonServices.IsTITOBehaviour())
            {
                // CoinCollection is not in this list; ValidateTitoCoinColectionIsFalse covers it
                // outside TITO.
                _ok = Terminal != null &&
                    (!Terminal.CashableEmission.HasValue &&
                     !Terminal.PromotionalEmission.HasValue &&
                     !Terminal.AllowedRedemption.HasValue &&
                     !Terminal.MaxAllowedTi.HasValue &&
                     !Terminal.MaxAllowedTo.HasValue &&
                     !Terminal.MinDenomination.HasValue &&
                     !Terminal.MinAllowedTi.HasValue &&
                     !Terminal.AllowTruncate.HasValue);
            }

            return _ok;
        }

        public bool ValidateTitoFieldsAreNotEmpty(TerminalInDto Terminal)
        {
            bool _ok = true;

            // Under TITO only these five flags are required. The ticket range fields and
            // MinDenomination stay optional here and are checked by the TiquetRange and
            // MinDenomination rules.
            if (_terminalCommonServices.IsTITOBehaviour())
            {
                _ok = Terminal != null
                    && Terminal.CashableEmission.HasValue
                    && Terminal.PromotionalEmission.HasValue
                    && Terminal.AllowedRedemption.HasValue
                    && Terminal.AllowTruncate.HasValue
                    && Terminal.CoinCollection.HasValue;
            }

            return _ok;
        }

        public bool ValidateTitoCoinColectionIsFalse(TerminalInDto Terminal)
        {
            // Outside TITO behaviour CoinCollection must be false.
            return _terminalCommonServices.IsTITOBehaviour() || (Terminal != null && Terminal.CoinCollection != true);
        }

        public bool ValidateExternalID(TerminalInDto Terminal)
        {
            // ExternalId is optional, but when sent it may not exceed 40 characters.
            return Terminal != null && 
                ((Terminal.ExternalId == null) || Terminal.ExternalId.Length <= 40);
        }

        public bool ValidateTheoreticalPayout(TerminalInDto Terminal)
        {
            // A missing payout is tested as 0, passed to ValidationsBase.IsPercentage with 100 as
            // the second argument.
            return Terminal != null && ValidationsBase.IsPercentage(Terminal.TheoreticalPayout ?? 0, 100);
        }

        public bool ValidateJackpotContribution(TerminalInDto Terminal)
        {
            return Terminal != null && ValidationsBase.IsPercentage(Terminal.JackpotContribution ?? 0, 100);
        }

        public bool ValidateTaxRegistration(TerminalInDto Terminal)
        {
            bool _ok = true;

            // TaxRegistration becomes mandatory only while the ExternalProtocol Enabled parameter
            // is true.
            if (_generalParamServices.GetBoolean("ExternalProtocol", "Enabled"))
            {
                _ok = Terminal != null && !Terminal.TaxRegistration.IsNullOrEmpty();
            }

            return _ok;
        }

        public bool ValidateTitoTiquetRangeMaxAllowedTi(TerminalInDto Terminal)
        {
            var _ok = true;

            // The three ticket range fields are all or nothing under TITO. Once any one is sent,
            // MaxAllowedTi must be present and above zero. For example, sending only MaxAllowedTo
            // = 500 fails here.
            if (_terminalCommonServices.IsTITOBehaviour())
            {
                if (Terminal == null ||
                    ((Terminal.MaxAllowedTi != null || Terminal.MaxAllowedTo != null || Terminal.MinAllowedTi != null) &&
                     (Terminal.MaxAllowedTi == null || Terminal.MaxAllowedTi <= 0)))
                {
                    _ok = false;
                }
            }

            return _ok;
        }

        public bool ValidateTitoTiquetRangeMaxAllowedTo(TerminalInDto Terminal)
        {
            var _ok = true;

            if (_terminalCommonServices.IsTITOBehaviour())
            {
                if (Terminal == null ||
                    ((Terminal.MaxAllowedTi != null || Terminal.MaxAllowedTo != null || Terminal.MinAllowedTi != null) &&
                     (Terminal.MaxAllowedTo == null || Terminal.MaxAllowedTo <= 0)))
                {
                    _ok = false;
                }
            }

            return _ok;
        }

        public bool ValidateTitoTiquetRangeMinAllowedTi(TerminalInDto Terminal)
        {
            var _ok = true;

            if (_terminalCommonServices.IsTITOBehaviour())
            {
                if (Terminal == null ||
                    ((Terminal.MaxAllowedTi != null || Terminal.MaxAllowedTo != null || Terminal.MinAllowedTi != null) &&
                     (Terminal.MinAllowedTi == null || Terminal.MinAllowedTi < 0)))
                {
                    _ok = false;
                }
            }

            return _ok;
        }

        public bool ValidateManuFacturingDate(TerminalInDto Terminal)
        {
            var _ok = true;

            // When the Interface.Coljuegos Enabled parameter is true, ManufacturingDate must not
            // be sent at all.
            if (_generalParamServices.GetBoolean("Interface.Coljuegos", "Enabled"))
            {
                _ok = Terminal != null && Terminal.ManufacturingDate == null;
            }

            return _ok;
        }

        public bool ValidateMoveToAnotherVenue(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            var _ok = true;
            // Loads the stored terminal to compare its venue with the requested one.
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            // Runs only under Coljuegos and only for a terminal that already exists.
            if (_terminalRepositoryDto != null && _terminalCommonServices.IsColJuegosEnabled())
            {
                // A venue change is accepted only when the request also sets the status to
                // pending. For example, moving from venue 3 to venue 5 with any other status
                // fails.
                if (Terminal.VenueId != _terminalRepositoryDto.VenueId && Terminal.Status != (int)TerminalStatus.STATUS_PENDING) { _ok = false; }
            }

            return _ok;
        }

        public bool ValidateMoveToAnotherVenue2(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            var _ok = true;
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            if (_terminalRepositoryDto != null && _terminalCommonServices.IsColJuegosEnabled())
            {

                // Under Coljuegos, a venue change fails while the stored terminal still has a
                // pending collection. Keeping the venue always passes.
                if (Terminal.VenueId != _terminalRepositoryDto.VenueId && _terminalCommonServices.HasPendingCollection(_terminalRepositoryDto.Id)) { _ok = false; }
            }
            return _ok;
        }

        public bool ValidateEquityPercentage(TerminalInDto Terminal)
        {
            // A missing value is tested as 0, in the same way as the payout and jackpot rules.
            return Terminal != null && ValidationsBase.IsPercentage(Terminal.EquityPercentage ?? 0, 100);
        }

        public bool ValidateEquityPercentage2(TerminalInDto Terminal)
        {
            // Same rule for the second equity field.
            return Terminal != null && ValidationsBase.IsPercentage(Terminal.EquityPercentage2 ?? 0, 100);
        }

        public bool ValidateEquityFixedAmount(TerminalInDto Terminal)
        {
            const int MAX_EQUITY = 1000;

            // Optional. When sent, the value must lie between 0 and 1000, both ends included.
            return Terminal != null &&
                (Terminal.EquityFixAmount == null || (Terminal.EquityFixAmount >= 0 && Terminal.EquityFixAmount <= MAX_EQUITY));
        }

        public bool ValidateMaxBet(TerminalInDto Terminal)
        {
            const int MAX_BET = 100000000;

            // A null request passes here. The upper limit is exclusive, so 99999999 passes and
            // 100000000 fails.
            return Terminal == null || 
                (Terminal.MaxBet == null || (Terminal.MaxBet >= 0 && Terminal.MaxBet < MAX_BET));
        }

        public bool ValidateTopAward(TerminalInDto Terminal)
        {
            const long MAX_TOP_AWARD = 100000000000;

            // Same shape as MaxBet with a long limit. A null request or a missing TopAward passes,
            // and a negative value fails.
            return Terminal == null ||
                (Terminal.TopAward == null || (Terminal.TopAward >= 0 && Terminal.TopAward < MAX_TOP_AWARD));
        }

        public bool ValidateMeterDeltaId(TerminalInDto Terminal)
        {
            bool _ok = true;

            // A null request or a negative MeterDeltaId fails.
            if (Terminal == null || Terminal.MeterDeltaId < 0)
            {
                _ok = false;
            }

            return _ok;
        }

        public bool ValidateAssetNumber(TerminalInDto Terminal)
        {
            // Optional, but a negative asset number fails.
            return Terminal != null && ((Terminal.AssetNumber == null) || Terminal.AssetNumber >= 0);
        }

        public bool ValidateMachineAssetNumber(TerminalInDto Terminal)
        {
            return Terminal != null &&
				((Terminal.MachineAssetNumber == null) || Terminal.MachineAssetNumber >= 0);
        }

        public bool ValidateMultiseat(TerminalInDto Terminal)
        {
            // Optional multiseat id. When sent it must be zero or positive.
            return Terminal != null &&
                ((Terminal.MultiseatId == null) || Terminal.MultiseatId >= 0);
        }

        public bool ValidateSerialNumber(TerminalInDto Terminal)
        {
            // Optional serial number of up to 50 characters, a larger limit than the 40 used for
            // name and ids.
            return Terminal != null && 
                ((Terminal.SerialNumber == null) || Terminal.SerialNumber.Length <= 50);
        }

        public bool ValidateGameType(TerminalInDto Terminal)
        {
            // A null request fails without querying the repository. Otherwise the repository
            // decides whether GameType is valid.
            return Terminal != null && _terminalRepository.IsValidGameType(Terminal.GameType);
        }

        public bool ValidateMinDenomination(TerminalInDto Terminal)
        {
            // Optional minimum denomination that must not be negative.
            return Terminal != null && 
                (!Terminal.MinDenomination.HasValue || Terminal.MinDenomination >= 0);
        }

        public bool ValidatePendingCollection(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            bool _ok = true;

            // Applies only in gaming hall mode.
            if (_terminalCommonServices.IsGamingHallModeEnabled())
            {
                // A terminal that is not found passes; ValidateTerminalUpdateExists reports it.
                Core.Infrastructure.Filters.Criteria _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
                TerminalRepositoryDto _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

                // Fails when a terminal with a pending collection is being set to retired. Other
                // status changes pass.
                if (_terminalRepositoryDto != null && _terminalCommonServices.HasPendingCollection(_terminalRepositoryDto.Id) &&
                    Terminal.Status == (int)TerminalStatus.STATUS_RETIRED
                )
                {
                    _ok = false;
                }
            }

            return _ok;
        }

        public bool ValidateRetirementDate(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            // A retirement date may be at most one day after today's opening as given by
            // TodayOpening. Any later date fails, and other statuses are not checked.
            if (Terminal.Status == (int) TerminalStatus.STATUS_RETIRED) 
            {
                if (Terminal.RetirementDate > _terminalCommonServices.TodayOpening().AddDays(1)) 
                { 
                    return false;
                }
            }
            return true;
        }

        public bool ValidateRetirementDate2(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            // Applies only when both the stored and the requested status are retired. The date may
            // then be kept or moved earlier, but never later than the stored one.
            if (_terminalRepositoryDto != null && Terminal.Status == (int)TerminalStatus.STATUS_RETIRED && _terminalRepositoryDto.Status == (int)TerminalStatus.STATUS_RETIRED)
            {
                if (Terminal.RetirementDate > _terminalRepositoryDto.RetirementDate)
                { 
                    return false;
                }
            }
            return true;
        }

        public bool ValidateRetirementDate3(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            if (_terminalRepositoryDto != null && Terminal.Status == (int)TerminalStatus.STATUS_RETIRED)
            {
                // When retiring, CountPlaySessions is called with the stored id and the date one
                // day after today's opening. Any count above zero fails.
                if (_terminalRepository.CountPlaySessions(_terminalRepositoryDto.Id, _terminalCommonServices.TodayOpening().AddDays(1)) > 0)
                {
                    return false;
                }
            }
            return true;
        }        

        public bool ValidateDataTaxRegistration(TerminalInDto Terminal)
        {
            // Outside Coljuegos, a non-empty TaxRegistration must match ^\d{0,8}$, meaning digits
            // only and at most eight. For example, "12345678" passes while "123456789" or "12A"
            // fails. Under Coljuegos any format passes.
            if (!_terminalCommonServices.IsColJuegosEnabled() && !string.IsNullOrEmpty(Terminal.TaxRegistration) && !_terminalCommonServices.CheckRegularExpression(Terminal.TaxRegistration, @"^\d{0,8}$"))
            {
                return false;
            }
            return true;
        }

        public bool ValidateCollectionType(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            // A request asking for the MANUAL collection type fails; any other value, or none,
            // passes.
            if(Terminal.CollectionType != null && Terminal.CollectionType == (decimal)CollectionType.MANUAL)
            {
                return false;
            }
            return true;
        }

        public bool ValidateHasCashierGeneratedMovements(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            if (_terminalRepositoryDto != null)
            {
                // Changing the collection type fails once the terminal has movements. A null type
                // in the request differs from a stored value and counts as a change.
                if (Terminal.CollectionType != _terminalRepositoryDto.CollectionType && _terminalCommonServices.TerminalHasMovements(_terminalRepositoryDto.Id))
                {
                    return false;
                }
            }

            return true;
        }

        public bool ValidateTerminalUpdateExists(TerminalInDto Terminal)
        {
            // Fails when no stored terminal matches ExternalRequestId.
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(Terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            if (_terminalRepositoryDto == null)
            {
                return false;
            }
            return true;
        }

        public bool ValidateVenues(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            var _ok = true;
            // In venue mode a positive VenueId is required. Outside venue mode the venue is not
            // checked.
            if (_terminalCommonServices.IsInVenueMode())
            {
                if (Terminal.VenueId == null || Terminal.VenueId <= 0)
                {
                    _ok = false;
                }
            }
            return _ok;
        }

        public bool ValidateWAP(UpdateRequestExternalIdTerminalInDto Terminal)
        {
            // A missing WAP is tested as 0 by ValidationsBase.IsPercentage with 100 as the second
            // argument.
            return ValidationsBase.IsPercentage(Terminal.WAP ?? 0, 100);
        }

        public bool ValidateCurrency(UpdateRequestExternalIdTerminalInDto terminal)
        {
            var _ok = true;
            var _filter = new Core.Infrastructure.Filters.Criteria(new TerminalByIdFilter(terminal.ExternalRequestId));
            var _terminalRepositoryDto = _terminalRepository.GetTerminalById(_filter);

            if (_terminalCommonServices.IsTITOBehaviour() || _terminalCommonServices.IsMico2())
            {
                // Under TITO or Mico2 behaviour with floor dual currency enabled, the rule fails
                // when a sent ISO code differs from the stored one and the terminal has had
                // activity. A terminal that is not found, or a request with no code, passes.
                if (_terminalCommonServices.IsFloorDualCurrencyEnabled() &&
                    _terminalRepositoryDto != null &&
                    _terminalRepositoryDto.IsoCode != null && !string.IsNullOrEmpty(terminal.IsoCode) &&
                    _terminalRepositoryDto.IsoCode != terminal.IsoCode)
                {
                    // Activity is queried only after the codes are known to differ, so a request
                    // keeping the same code needs no further repository call.
                    if (_terminalRepository.TerminalHadActivity(_terminalRepositoryDto.Id))
                    {
                        _ok = false;
                    }
                }
            }

            return _ok;
        }

        public bool ValidateModel(TerminalInDto Terminal)
        {
            Guid modelId;
            var validate = true;

            // Only a model name was sent. It is resolved to an id through the provider, and the id
            // is written back into the request. Without a ProviderId nothing is resolved and the
            // rule passes.
            if (!string.IsNullOrEmpty(Terminal.ModelName) && null == Terminal.ModelId)
            {
                if (null != Terminal.ProviderId)
                {
                    if (_terminalRepository.TryGetModelIdFromModelNameProviderId(Terminal.ModelName, Terminal.ProviderId, out modelId))
                    {
                        // Writing ModelId here lets ValidatePlatform and ValidateBoard, which try
                        // name lookups only when ModelId is set, resolve names for a request that
                        // sent only a model name.
                        Terminal.ModelId = modelId;
                        validate = true;
                    }
                    else
                    {
                        validate = false;
                    }
                }
            }
            else if (null != Terminal.ModelId && null != Terminal.ProviderId)
            {
                // An id that was sent directly, whether or not a name was also sent, must belong
                // to the provider.
                validate = _terminalRepository.ValidateManufacterModel(Terminal.ProviderId, (Guid)Terminal.ModelId);
            }

            return validate;
        }

        public bool ValidateIsoCode(TerminalInDto terminal)
        {
            if (string.IsNullOrEmpty(terminal.IsoCode))
            {
                // A missing code is filled from the RegionalOptions CurrencyISOCode parameter,
                // falling back to "USD". The filled value is not checked by IsIsoCodeValid.
                terminal.IsoCode = _generalParamServices.GetString("RegionalOptions", "CurrencyISOCode", "USD");
            }
            else
            {
                return _terminalCommonServices.IsIsoCodeValid(terminal.IsoCode);
            }
            return true;
        }

        public bool ValidateManufacturerModel(TerminalInDto terminal)
        {
            // Same repository check as the id branch of ValidateModel, without name resolution. A
            // request missing either id passes.
            if (null != terminal.ModelId && null != terminal.ProviderId)
            {
                return _terminalRepository.ValidateManufacterModel(terminal.ProviderId, (Guid)terminal.ModelId);
            }
            return true;
        }

        public bool ValidateBank(TerminalInDto Terminal)
        {
            // The bank id goes straight to the repository, which decides the result.
            return _terminalRepository.ValidateBankId(Terminal.BankId);
        }

        public bool ValidateVendor(TerminalInDto terminal)
        {
            if (vendors == null)
            {
                vendors = _terminalRepository.GetVendors();
            }

            // A missing VendorId passes. A sent one is matched against the dictionary's values,
            // not its long keys.
            return terminal.VendorId == null || (vendors.Any(x => x.Value == terminal.VendorId));
        }

        public bool ValidateDenomination(TerminalInDto terminal)
        {
            var validate = true;
            List<string> denominations = new List<string>();

            // The allowed single denominations come from one parameter string split on semicolons.
            var singleDenominations = _generalParamServices.GetString("EGM", "SingleDenominations", "");
            denominations.AddRange(singleDenominations.Split(';'));

            if (terminal != null && terminal.Denomination != null)
            {
                // Contains compares whole strings exactly. For example, "0.01;0.05;1" yields three
                // entries, so "0.05" passes while "0.5" or "0.050" fails.
                validate = denominations.Contains(terminal.Denomination);
            }

            return validate;
        }

        public bool ValidateMultiDenomination(TerminalInDto terminal)
        {
            var validate = true;
            List<string> denominations = new List<string>();

            var multiDenominations = _generalParamServices.GetString("EGM", "MultiDenominations", "");
            // Same parsing as ValidateDenomination, but it reads the MultiDenominations parameter
            // and checks MultiDenomination.
            denominations.AddRange(multiDenominations.Split(';'));

            if (terminal != null && terminal.MultiDenomination != null)
            {
                validate = denominations.Contains(terminal.MultiDenomination);
            }

            return validate;
        }

        public bool ValidatePlatform(TerminalInDto Terminal)
        {
            Guid platformId;
            var validate = true;

            // Only a platform name was sent. It is looked up together with the model name, and
            // only when ModelId is set. The resolved id is written back, for ValidateBoard to use
            // later.
            if (!string.IsNullOrEmpty(Terminal.PlatformName) && null == Terminal.PlatformId)
            {
                if (null != Terminal.ModelId)
                {
                    if (_terminalRepository.TryGetPlatformIdFromPlatformNameModelName(Terminal.PlatformName, Terminal.ModelName, out platformId))
                    {
                        Terminal.PlatformId = platformId;
                        validate = true;
                    }
                    else
                    {
                        validate = false;
                    }
                }
            }
            else if (null != Terminal.ModelId && null != Terminal.PlatformId)
            {
                // With both ids present, the repository check receives the platform name and the
                // model id.
                validate = _terminalRepository.ValidateManufacterPlatform(Terminal.PlatformName, (Guid)Terminal.ModelId);
            }

            return validate;
        }

        public bool ValidateManufacturerPlatform(TerminalInDto terminal)
        {
            if (null != terminal.ModelId && null != terminal.PlatformId)
            {
                // Same check as the id branch of ValidatePlatform, without name resolution. A
                // request missing either id passes.
                return _terminalRepository.ValidateManufacterPlatform(terminal.PlatformName, (Guid)terminal.ModelId);
            }
            return true;
        }

        public bool ValidateBoard(TerminalInDto Terminal)
        {
            Guid boardId;
            var validate = true;

            // Only a board name was sent. It is looked up together with the platform name,
            // provided ModelId is set, and the resolved id is written back.
            if (!string.IsNullOrEmpty(Terminal.BoardName) && null == Terminal.BoardId)
            {
                if (null != Terminal.ModelId)
                {
                    if (_terminalRepository.TryGetBoardmIdFromBoardNamePlatformName(Terminal.BoardName, Terminal.PlatformName, out boardId))
                    {
                        Terminal.BoardId = boardId;
                        validate = true;
                    }
                    else
                    {
                        validate = false;
                    }
                }
            }
            else if (null != Terminal.ModelId && null != Terminal.BoardId && null != Terminal.PlatformId)
            {
                // The board is checked against the platform, so a board without a platform passes.
                validate = _terminalRepository.ValidateManufacterBoard(Terminal.BoardName, (Guid)Terminal.PlatformId);
            }

            return validate;
        }

        public bool ValidateManufacturerBoard(TerminalInDto terminal)
        {
            if (null != terminal.ModelId && null != terminal.BoardId && null != terminal.PlatformId)
            {
                // Same check as the id branch of ValidateBoard. All three ids must be present for
                // the repository to be asked.
                return _terminalRepository.ValidateManufacterBoard(terminal.BoardName, (Guid)terminal.PlatformId);
            }
            return true;
        }
    }
}
