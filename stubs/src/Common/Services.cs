// Stand-in for the shared business library's services (Bralavia.Business.Common): general params, base.
using System;
using Bralavia.Business.Common.Interfaces;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Core.Interfaces;
using Dapper;

namespace Bralavia.Business.Common.UseCases.Interfaces
{
    public interface IGeneralParamServices
    {
        bool GetBoolean(string group, string subject, bool defaultValue = false);
        string GetString(string group, string subject, string defaultValue);
    }
}

namespace Bralavia.Business.Common.Interfaces
{
    public interface ICommonServices
    {
    }
}

namespace Bralavia.Business.Common.Adapters.Services
{
    /// <summary>
    /// Site settings kept as text under a group and a subject (general_params).
    /// </summary>
    public class GeneralParamServices : IGeneralParamServices
    {
        private readonly IWgdbConnectionAdapter _connection;

        public GeneralParamServices(IWgdbConnectionAdapter connection)
        {
            _connection = connection;
        }

        /// <summary>True for "1" or "true" (any case); a missing parameter gives the default.</summary>
        public bool GetBoolean(string group, string subject, bool defaultValue = false)
        {
            string value = GetString(group, subject, null);
            return value == null ? defaultValue : value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        public string GetString(string group, string subject, string defaultValue)
        {
            using (var connection = _connection.Connection())
            {
                return connection.QueryFirstOrDefault<string>(
                    "select gp_key_value from general_params where gp_group_key = @Group and gp_subject_key = @Subject",
                    new { Group = group, Subject = subject }) ?? defaultValue;
            }
        }
    }

    /// <summary>Base of the module services: holds the adapter they open connections from.</summary>
    public class CommonServices : ICommonServices
    {
        public CommonServices(IWgdbConnectionAdapter connection)
        {
            Connection = connection;
        }

        protected IWgdbConnectionAdapter Connection { get; }
    }
}
