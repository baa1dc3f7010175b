using solnerex.core.rendererManagement.configData;

namespace solnerex.core.rendererManagement
{
    /// Leases the configurations of one frame's pass; PrimeConfigurations takes them all back, reset, for the next.
    public interface IConfigurationFactory
    {
        VisibilityConfiguration GetConfiguration();

        void PrimeConfigurations();
    }
}
