/*
 * Supplies terminal use cases with system-mode checks and catalog lookups, on top of
 * CommonServices, which receives the connection adapter. The two public catalog methods share one
 * private helper that turns catalog items into an id-to-name dictionary.
 */
using System;
using System.Collections.Generic;
using Bralavia.Business.Common.Adapters.Services;
using Bralavia.Constants.Legacy;
using Bralavia.Core.Interfaces;
using Bralavia.Business.Terminals.Interfaces.Interfaces;
using WELVOLIA.Common;
using WELVOLIA.Common.TITO;


namespace Bralavia.Business.Terminals.Adapters.Repositories
{
    public class TerminalCommonServices : CommonServices, ITerminalCommonServices
    {
        #region Constructor
        /// <summary>
        /// Only forwards the connection adapter to CommonServices; no state is kept here.
        /// </summary>
        public TerminalCommonServices(IWgdbConnectionAdapter connection) : base(connection)
        {
        }
        #endregion

        #region Methods

        public int SystemMode()
        {
            return (int)WELVOLIA.Common.Misc.SystemMode();
        }
        public bool IsMico3()
        {
            return Utils.IsMico3();
        }
        public bool IsMico2()
        {
            return Utils.IsMico2();
        }
        #endregion
        /// <summary>
        ///  Is mico3 or the system mode is 1
        /// </summary>
        /// <returns></returns>
        public bool IsTITOBehaviour()
        {
            // Because of short-circuit evaluation, SystemMode is not called when IsMico3 returns
            // true.
            return (IsMico3() || SystemMode() == 1);
        }
        public Dictionary<int, string> GetContractTypes()
        {
            return GetCatalogDiccionay(CatalogSystemType.TERMINAL_CONTRACT_TYPE);
        }

        public Dictionary<int, string> GetMultiSeatMachineTypes()
        {
            return GetCatalogDiccionay(CatalogSystemType.TERMINAL_MULTISEAT);
        }

        /// <summary>
        /// Builds a new Catalog for each call, so nothing is cached between calls; an empty catalog
        /// yields an empty dictionary.
        /// </summary>
        private Dictionary<int, string> GetCatalogDiccionay(CatalogSystemType type)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            Catalog terminalCatalog = new Catalog();
            List<Catalog.Catalog_Item> types = new List<Catalog.Catalog_Item>();

            try
            {
                types = terminalCatalog.GetCatalogItems(type);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            foreach (var item in types)
            {
                // Dictionary.Add throws ArgumentException if two items share a CatalogItemId, so
                // the catalog's ids must be unique per type.
                dictionary.Add((int)item.CatalogItemId, item.Name);
            }

            return dictionary;
        }

        public bool SetTerminalStatusFlagMachine(int terminal_id, int machine_status)
        {
            return true;
        }

        public bool IsValidGameType(int gameType)
        {
            // Returns true only when some PromoGame.GameType member has exactly this numeric
            // value.
            return Enum.IsDefined(typeof(PromoGame.GameType), gameType);
        }
    }
}
