/*
 * Provides MatchParent, the int.MinValue size Dialog gives its dim layer.
 */
namespace Shared
{
    public static class LayoutParams
    {
        public static readonly int MatchParent = int.MinValue;
    }
}
