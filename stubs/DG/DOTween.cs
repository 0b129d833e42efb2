// Stand-in for the tweening library DOTween (namespace DG.Tweening). src/ only has
// `using DG.Tweening;` and calls nothing, so the namespace just has to exist in the compiled
// library. A namespace with no types is not carried across assemblies, so it holds one empty
// internal class (no public API).
namespace DG.Tweening
{
    internal static class DOTween { }
}
