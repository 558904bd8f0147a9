// Stand-in for the account sign-in service: the agent's signed-in account is not rebuilt here, so
// the access token is the one that the settings hold (AccessToken).
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// Implements <see cref="IMyAccount"/> with the token that the settings hold.
    /// </summary>
    public class SettingsAccount : IMyAccount
    {
        private readonly IConfiguration configuration;

        /// <summary>
        /// Initializes a new instance of <see cref="SettingsAccount"/> class.
        /// </summary>
        /// <param name="_configuration">Settings holding AccessToken</param>
        public SettingsAccount(IConfiguration _configuration)
        {
            configuration = _configuration;
        }

        /// <inheritdoc/>
        public Task<string> GetAccessTokenAsync()
        {
            return Task.FromResult(configuration["AccessToken"]);
        }
    }
}
