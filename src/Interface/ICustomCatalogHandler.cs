using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.DriverUpdate;
using System;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface
{
    /// <summary>
    /// Interface defines the method to handle the CustomCatalog
    /// </summary>
    public interface ICustomCatalogHandler
    {
        /// <summary>
        /// To process Custom catalog.
        /// </summary>
        /// <param name="myAccount">Object that implemented <see cref="IMyAccount"/> interface</param>
        /// <param name="centralDataStore">Object that implemented <see cref="ICentralDataStore"/> interface</param>
        /// <param name="eScanSource">Source initializing the scan operation.</param>
        /// <returns><see cref="CustomCatalogRetryCodes"/></returns>
        CustomCatalogRetryCodes ProcessCustomCatalog(IMyAccount myAccount, ICentralDataStore centralDataStore, EScanSource eScanSource);

        /// <summary>
        /// To check whether custom catalog mode is active or not.
        /// </summary>
        /// <param name="centralDataStore">Central Data Store</param>
        /// <returns><see cref="bool"/></returns>
        bool IsCustomCatalogModeEnabled(ICentralDataStore centralDataStore);

        /// <summary>
        /// Provides the Uri of the Custom Catalog Cab file
        /// </summary>
        /// <param name="centralDataStore">Object that implemented <see cref="ICentralDataStore"/> interface</param>
        /// <returns>Uri of the cab file, null if not available.</returns>
        Uri GetCustomCatalogUri(ICentralDataStore centralDataStore);
    }
}
