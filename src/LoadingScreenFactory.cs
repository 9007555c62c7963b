/*
 * Factory for ILoadingScreen whose null identifier is the lowercased NullLoadingScreen type name,
 * "nullloadingscreen".
 */
using WelbeVel.Common.Impl;

public class LoadingScreenFactory : DefaultFactoryBase<WelbeVel.LoadingScreen.Api.ILoadingScreen>
{
    private string _nullLoadingScreen;

    public LoadingScreenFactory()
    {
        _nullLoadingScreen = typeof(WelbeVel.LoadingScreen.Api.NullLoadingScreen).Name.ToLower();
    }

    public override string GetNullIdentifier()
    {
        return _nullLoadingScreen;
    }
}
