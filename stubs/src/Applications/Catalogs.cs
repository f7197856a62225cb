// Stand-in for the host's catalogs application (Bralavia.Catalogs.Application): catalog items.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralavia.Catalogs.Application.BusinessLayer.Catalogs;
using Bralavia.Catalogs.Application.BusinessLayer.Catalogs.Dtos;
using Bralavia.Constants.Legacy;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.Application.Interfaces;
using Dapper;

namespace Bralavia.Catalogs.Application.BusinessLayer.Catalogs.Dtos
{
    public class CatalogItemDto
    {
        public long CatalogItemId { get; set; }
        public string Name { get; set; }
    }
}

namespace Bralavia.Catalogs.Application.BusinessLayer.Catalogs
{
    public class CatalogResponse<T> : IResponse<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T DataOut { get; set; }
    }

    public class CatalogBusinessLogic
    {
        private readonly ILogger _logger;

        public CatalogBusinessLogic(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>The items of one catalog, on the transaction's connection.</summary>
        public IResponse<IEnumerable<CatalogItemDto>> GetCatalogItems(CatalogSystemType type, IDbTransaction tr)
        {
            try
            {
                var items = tr.Connection.Query<CatalogItemDto>(
                    "select ci_item_id as CatalogItemId, ci_name as Name from catalog_items where ci_catalog_type = @Type order by ci_item_id",
                    new { Type = (int)type }, tr).ToList();
                return new CatalogResponse<IEnumerable<CatalogItemDto>> { Success = true, DataOut = items };
            }
            catch (System.Data.Common.DbException e)
            {
                _logger.Exception(e);
                return new CatalogResponse<IEnumerable<CatalogItemDto>> { Success = false, Message = e.Message };
            }
        }
    }
}

namespace Bralavia.Catalogs.Application.Controllers.Interfaces
{
    public interface ICatalogsController
    {
        CatalogBusinessLogic CatalogBusinessLogic { get; }
    }
}

namespace Bralavia.Catalogs.Application.Controllers
{
    using Bralavia.Catalogs.Application.Controllers.Interfaces;

    public class CatalogsController : ICatalogsController
    {
        public CatalogsController(ILogger logger)
        {
            CatalogBusinessLogic = new CatalogBusinessLogic(logger);
        }

        public CatalogBusinessLogic CatalogBusinessLogic { get; }
    }
}
