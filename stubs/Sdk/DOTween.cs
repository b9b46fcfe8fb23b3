// Stand-in for the DOTween tweening library: GameMode.cs only imports the namespace DG.Tweening, and
// a namespace exists in another assembly only through a type, so it holds this empty class.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
