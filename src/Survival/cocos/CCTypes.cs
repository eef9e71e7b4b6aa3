/*
 * Small mutable size and point classes used for node geometry in place of XNA vectors; as classes
 * they are shared by reference when assigned.
 */
namespace Survival.cocos
{
    class CCTypes
    {
    }

    class SizeF
    {
        public SizeF(float xx,float yy)
        {
            x = xx;
            y = yy;
        }
        public float x;
        public float y;
    }

    public class PointF
    {
        /// <summary>
        /// Empty is the point (-100,-100), not the origin.
        /// </summary>
        public static PointF Empty = new PointF(-100,-100);
        public PointF(float xx,float yy)
        {
            X = xx;
            Y = yy;
        }
        public float X;
        public float Y;
    }
}
