/*
 * Answers terminal-related system questions, mostly by passing calls straight to static helpers,
 * plus catalogue lookups and a currency ISO code check. The constructor initialises
 * ResourceService and creates the catalogs controller with the shared logger before any method
 * runs. Catalogue lookups open a connection and transaction from the base adapter, fetch the
 * items, and turn them into id-to-name dictionaries. The currency table is loaded on the first ISO
 * code check and then kept for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bralavia.Business.Common.Adapters.Services;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Catalogs.Application.BusinessLayer.Catalogs.Dtos;
using Bralavia.Catalogs.Application.Controllers;
using Bralavia.Catalogs.Application.Controllers.Interfaces;
using Bralavia.CommonExtended;
using Bralavia.Constants.Legacy;
using Bralavia.Core.Application.Interfaces;
using Bralavia.Core.Interfaces;
using Bralavia.Database;
using Bralavia.Logger;
using WELVOLIA.CommonA;
using CommonMisc = WELVOLIA.Common.Misc;
using TitoUtils = WELVOLIA.Common.TITO.Utils;

namespace Bralavia.Business.Terminal.Adapters.Services
{
    public class TerminalCommonServices : CommonServices, ITerminalCommonServices
    {
        /// <summary>
        /// Stays null until the first IsIsoCodeValid call fills it. After that it is reused and
        /// never reloaded.
        /// </summary>
        protected System.Data.DataTable _currencies;
        
        private readonly ICatalogsController _catalogsController;
        
        public TerminalCommonServices(IWgdbConnectionAdapter connection) : base(connection)
        {
            ResourceService.Init();
            _catalogsController = new CatalogsController(Log.GetLogger());
        }

        public int SystemMode()
        {
            return (int)CommonMisc.SystemMode();
        }

        public bool IsMico3()
        {
            return TitoUtils.IsMico3();
        }
        
        public bool IsMico2()
        {
             return TitoUtils.IsMico2();
        }

        /// <summary>
        /// True when Mico3 is on or the system mode equals 1. For example, mode 1 without Mico3
        /// still gives true.
        /// </summary>
        public bool IsTITOBehaviour() => IsMico3() || SystemMode() == 1;

        public Dictionary<int, string> GetContractTypes()
        {
            return GetCatalogDiccionay(CatalogSystemType.Contracts);
        }
        
        public Dictionary<int, string> GetMultiSeatMachineTypes()
        {
            return GetCatalogDiccionay(CatalogSystemType.MultiSeatMachineType);
        }
        
        /// <summary>
        /// When the catalog response is not successful, throws InvalidOperationException with the
        /// response message. The dictionary is built only after the connection has been disposed.
        /// </summary>
        private Dictionary<int, string> GetCatalogDiccionay(CatalogSystemType type)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            List<CatalogItemDto> catalog = new List<CatalogItemDto>();

            try
            {
                using (var sqlConnection = Connection.Connection())
                {
                    using (var tr = sqlConnection.BeginTransaction())
                    {
                        var response = _catalogsController.CatalogBusinessLogic.GetCatalogItems(type, tr);

                        if (!response.Success)
                        {
                            throw new InvalidOperationException(response.Message);
                        }

                        catalog = response.DataOut.ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            // Keys are the item ids cast to int. An empty catalog gives an empty dictionary, and a
            // duplicate id makes Dictionary.Add throw ArgumentException.
            foreach (var item in catalog)
            {
                dictionary.Add((int)item.CatalogItemId, item.Name);
            }
            
            return dictionary;
        }

        /// <summary>
        /// Ignores both arguments and returns true without touching the database.
        /// </summary>
        public bool SetTerminalStatusFlagMachine(int terminal_id, int machine_status)
        {
            return true;
        }

        public bool IsValidGameType(int gameType)
        {
            // True only for a value declared in GameType. For example, an undeclared number or a
            // combination of declared values returns false.
            return Enum.IsDefined(typeof(WELVOLIA.Common.PromoGame.GameType), gameType);   
        }

        public bool IsGamingHallModeEnabled() => Misc.IsGamingHallModeEnabled();

        public bool HasPendingCollection(int TerminalId)
        {
            return WELVOLIA.Common.TITO.MoneyCollection.HasTerminalSelectedOrPendingCollection(TerminalId);
        }

        public DateTime TodayOpening()
        {
            return Misc_Database.TodayOpening();
        }

        public bool IsColJuegosEnabled()
        {
            return Misc.IsColJuegosEnabled();
        }

        public bool CheckRegularExpression(string Value, string RegularExpression)
        {
            return WELVOLIA.Common.ValidateFormat.CheckRegularExpression(Value, RegularExpression);
        }

        public bool TerminalHasMovements(int TerminalId)
        {
            return WELVOLIA.Common.Terminal.TerminalHasMovements(TerminalId);
        }

        public bool IsInVenueMode()
        {
            return WELVOLIA.Common.Misc.IsInVenueMode();
        }
        
        public bool CheckIsConfigurable(int Id)
        {
            return WELVOLIA.Common.CommunicationType.CheckIsConfigurable(Id);
        }

        public bool IsFloorDualCurrencyEnabled()
        {
            return CashierInfo.IsFloorDualCurrencyEnabled();
        }

        public bool IsIsoCodeValid(string isoCode)
        {
            if (_currencies == null)
            {
                CurrencyExchange.GetFloorDualCurrenciesForCombo(out _currencies);
            }
            // Filters the cached table with a DataTable.Select expression. Single quotes in the
            // code are doubled so they stay inside the literal, and null is treated as an empty
            // string. For example, "EUR" builds CE_CURRENCY_ISO_CODE = 'EUR', and any matching row
            // makes the result true.
            return _currencies.Select("CE_CURRENCY_ISO_CODE = '" + (isoCode ?? string.Empty).Replace("'", "''") + "'").Length > 0;
        }
    }
}
