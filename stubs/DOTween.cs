// Stand-in for DOTween's namespace: six scripts have `using DG.Tweening;` and use nothing of it.
namespace DG.Tweening
{
    /// <summary>Placeholder so that the namespace exists.</summary>
    internal static class Placeholder { }
}
