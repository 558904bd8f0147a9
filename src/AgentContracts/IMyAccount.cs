using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// The signed-in account of the agent.
    /// </summary>
    public interface IMyAccount
    {
        /// <summary>
        /// Gets the account's access token.
        /// </summary>
        Task<string> GetAccessTokenAsync();
    }
}
