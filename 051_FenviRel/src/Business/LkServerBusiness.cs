using PacketParser.Entities;

namespace FenviRel.Business
{
    /// <summary>
    /// The network clients a package admits: their ids are kept in the package's
    /// LockInformation.ListOfClient, which the service empties at every start.
    /// </summary>
    public static class LkServerBusiness
    {
        public static async Task AddClientAsync(string clientUniqueId, Package package, CancellationToken token)
        {
            var lk = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
            if (lk.ListOfClient.Contains(clientUniqueId))
                return;
            lk.ListOfClient.Add(clientUniqueId);
            await EnvironmentBusiness.SetLockInformationAsync(lk, package, token).ConfigureAwait(false);
        }

        public static async Task RemoveClientAsync(string clientUniqueId, Package package, CancellationToken token)
        {
            var lk = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
            if (lk.ListOfClient.RemoveAll(c => c == clientUniqueId) > 0)
                await EnvironmentBusiness.SetLockInformationAsync(lk, package, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Drops a client from every package that lists it (a client that stopped calling).
        /// </summary>
        public static async Task RemoveClientFromAllAsync(string clientUniqueId, CancellationToken token)
        {
            foreach (var package in EnvironmentBusiness.GetStoredPackages().ToList())
                await RemoveClientAsync(clientUniqueId, package, token).ConfigureAwait(false);
        }
    }
}
