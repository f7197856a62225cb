// Stand-in for the shared business library's multi-site parts (Bralavia.Business.Common).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Bralavia.Business.Common.Enums;
using Bralavia.Business.Common.Interfaces;
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Business.Common.UseCases.Entities;
using Bralavia.Core.Adapters.DataAccess;
using Bralavia.Core.Interfaces;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using Dapper;

namespace Bralavia.Business.Common.Interfaces.Dtos
{
    /// <summary>
    /// A call to run on another site: POST {site url}/{Controller}/{Method} with Body as JSON.
    /// </summary>
    public class WebRequestInDto
    {
        public int SiteId { get; set; }
        public string Controller { get; set; }
        public string Method { get; set; }
        public object Body { get; set; }
    }
}

namespace Bralavia.Business.Common.UseCases.Entities
{
    public class Site
    {
        public int SiteId { get; set; }
        public string Url { get; set; }
    }
}

namespace Bralavia.Business.Common.Enums
{
    /// <summary>Codes of the multi-site errors.</summary>
    public enum MultiSiteResult
    {
        BadRequest = 400,
        SiteNotFound = 404,
        SiteNotReached = 502
    }
}

namespace Bralavia.Business.Common.Interfaces
{
    public interface IWebRequestValidator
    {
        /// <summary>The problems of the request; none means it can be sent.</summary>
        IEnumerable<string> Validate(WebRequestInDto request);
    }

    public interface ISiteRepository
    {
        /// <summary>Null when no site has this id.</summary>
        Site GetSite(int siteId);
    }
}

namespace Bralavia.Business.Common.UseCases.Validators
{
    public class WebRequestValidator : IWebRequestValidator
    {
        public IEnumerable<string> Validate(WebRequestInDto request)
        {
            if (request == null || request.SiteId <= 0)
            {
                yield return "The request names no site";
            }

            if (string.IsNullOrEmpty(request?.Controller) || string.IsNullOrEmpty(request.Method))
            {
                yield return "The request names no controller and method";
            }
        }
    }
}

namespace Bralavia.Business.Common.Adapters.Repositories
{
    public class SiteRepository : Repository, ISiteRepository
    {
        public SiteRepository(IWgdbConnectionAdapter connection) : base(connection)
        {
        }

        public Site GetSite(int siteId)
        {
            using (var connection = Connection.Connection())
            {
                return connection.QueryFirstOrDefault<Site>(
                    "select st_site_id as SiteId, st_url as Url from sites where st_site_id = @SiteId",
                    new { SiteId = siteId });
            }
        }
    }
}

namespace Bralavia.Business.Common.UseCases.Interactors
{
    /// <summary>
    /// Sends a request to the site it names and returns that site's result.
    /// </summary>
    public class MultiSiteWebRequestInteractor<T> : IInteractorRequestHandler<WebRequestInDto, T>
    {
        private static readonly HttpClient Client = new HttpClient();
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        private readonly IWebRequestValidator _validator;
        private readonly ISiteRepository _siteRepository;

        public MultiSiteWebRequestInteractor(IWebRequestValidator validator, ISiteRepository siteRepository)
        {
            _validator = validator;
            _siteRepository = siteRepository;
        }

        public IRequestResult<T> Handle(WebRequestInDto request)
        {
            var builder = new RequestResultBuilder<T>();
            var errors = _validator.Validate(request).ToList();
            if (errors.Any())
            {
                errors.ForEach(error => builder.AddMessageError(((int)MultiSiteResult.BadRequest).ToString(), error));
                builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                return builder.Create();
            }

            Site site = _siteRepository.GetSite(request.SiteId);
            if (site == null)
            {
                builder.AddMessageError(((int)MultiSiteResult.SiteNotFound).ToString(), "The site " + request.SiteId + " doesn't exist");
                builder.AddHttpStatusCode(HttpStatusCode.NotFound);
                return builder.Create();
            }

            try
            {
                string url = site.Url.TrimEnd('/') + "/" + request.Controller + "/" + request.Method;
                var content = new StringContent(JsonSerializer.Serialize(request.Body), Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = Client.PostAsync(url, content).GetAwaiter().GetResult())
                {
                    string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (string.IsNullOrWhiteSpace(body) || !response.IsSuccessStatusCode)
                    {
                        // A body-less answer (204), or a failure of the host, carries only its status.
                        builder.AddHttpStatusCode(response.StatusCode);
                        return builder.Create();
                    }

                    return JsonSerializer.Deserialize<RequestResult<T>>(body, Json);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is JsonException)
            {
                builder.AddMessageError(((int)MultiSiteResult.SiteNotReached).ToString(), "The site " + request.SiteId + " didn't answer: " + e.Message);
                builder.AddHttpStatusCode(HttpStatusCode.BadGateway);
                return builder.Create();
            }
        }
    }
}
