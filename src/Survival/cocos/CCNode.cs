using System.Collections.Generic;

namespace Survival.cocos
{
    /// <summary>
    /// Base of every node in a scene: a position, a size, a scale and a draw order, and the child
    /// nodes that each update advances.
    /// </summary>
    class CCNode
    {
        public List<CCNode> Children = new List<CCNode>();
        public SizeF ContentSize;
        public float Scale = 1;
        public int ZOrder;

        protected PointF _position = new PointF(0, 0);

        public void AddChild(CCNode child)
        {
            Children.Add(child);
        }

        public void SetPosition(float x, float y)
        {
            _position.X = x;
            _position.Y = y;
        }

        /// <summary>
        /// A copy, so callers that keep it (CCMoveTo's start point) do not move with the node.
        /// </summary>
        public PointF GetPositionF()
        {
            return new PointF(_position.X, _position.Y);
        }

        /// <summary>
        /// Updates every child; by index, so children added during the update are updated too.
        /// </summary>
        public virtual void Update()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Update();
            }
        }
    }
}
