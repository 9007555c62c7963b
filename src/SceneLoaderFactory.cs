/*
 * Factory for ISceneLoader whose null identifier is the lowercased NullSceneLoader type name,
 * "nullsceneloader".
 */
using WelbeVel.Common.Impl;

public class SceneLoaderFactory : DefaultFactoryBase<WelbeVel.LoadingScreen.Api.ISceneLoader>
{
    private string _nullSceneLoader;

    public SceneLoaderFactory()
    {
        _nullSceneLoader = typeof(WelbeVel.LoadingScreen.Api.NullSceneLoader).Name.ToLower();
    }

    public override string GetNullIdentifier()
    {
        return _nullSceneLoader;
    }
}
