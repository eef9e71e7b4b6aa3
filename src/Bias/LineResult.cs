/*
 * Names three outcomes for a line: reaching water, failing or completing.
 */
namespace Bias
{
    public enum LineResult
    {
        ReachedWater,
        Failed,
        Completed
    }
}
