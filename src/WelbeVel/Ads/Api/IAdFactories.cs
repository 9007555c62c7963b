namespace WelbeVel.Ads.Api
{
    /// <summary>
    /// Picks an ad network by description.
    /// </summary>
    public interface IAdNetworkFactory
    {
        IAdNetwork GetService(string description, params object[] parameters);
    }

    /// <summary>
    /// Picks an ad handler by description.
    /// </summary>
    public interface IAdHandlerFactory
    {
        IAdHandler GetService(string description, params object[] parameters);
    }
}
