/*
 * Holds a service's display name, set once in the constructor and read-only from outside through
 * its private setter.
 */
namespace ClientHub
{
    public class ServiceInfo
    {
        #region Properties

        public string PersinaServiceName { get; private set; }

        #endregion

        #region Constructor

        public ServiceInfo(string persinaServiceName)
        {
            PersinaServiceName = persinaServiceName;
        }

        #endregion
    }
}
