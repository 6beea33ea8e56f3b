using Microsoft.Xna.Framework;

namespace HyperShip
{
    /// <summary>
    /// Value type, so a copy holds its own Center and Radius. Intersects writes the scratch fields,
    /// which changes only the copy it is called on.
    /// </summary>
    public struct Circle
    {
        private Vector2 v;
        private Vector2 direction;
        private float distanceSquared;
        public Vector2 Center;
        public float Radius;
        
        /*
	 * Create a new circle
	 */
        public Circle(Vector2 position, float radius)
        {
            distanceSquared = 0;
            direction = Vector2.Zero;
            v = Vector2.Zero;
            Center = position;
            Radius = radius;
        }

	// Checks if it intersects with a rectangle
        public bool Intersects(Rectangle rectangle)
        {
            v = new Vector2(MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right), MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));
            direction = Center - v;
            distanceSquared = direction.LengthSquared();
            // The squared distance is compared so no square root is needed. A center inside or on
            // the rectangle gives distance 0, so it intersects.
            return (distanceSquared < (Radius * Radius));
        }
    }
}
