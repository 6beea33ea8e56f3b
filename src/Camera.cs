using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HyperShip
{
    // 2D camera class
    public class Camera
    {
        #region Constants
        /// <summary>
        /// The tractor beam constants are declared but no method shown reads them.
        /// </summary>
        private const float MAX_TRACTOR_OFFSET = 200;            //This is the distance the player can pull the tractor beam up the screen
        private const float TRACTORBEAM_OFFSET_SPEED = 100;        //This is the rate at which the tractor beam offset position raises per delta time
        private const int ViewportWidth = 1280;
        private const int ViewportHeight = 720;
        #endregion

        #region Fields

        public Vector2 Position;
        public int MaxXPosition, MinXPosition, MaxYPosition, MinYPosition;      //Max and Min X,Y positions defined by a level that the player can't go past

        public Matrix TransformMatrix;          //Transform matrix that allows us to zoom, move, and rotate as needed when drawing

        public float Rotation;                  //Rotation of the camera
        public float Zoom;                      //Zoom multiplier of the camera

        #endregion

        #region Methods

        //Method: Camera()
        //Pre:
        //Post: Camera object instantiated
        //Desc: Constructor method used to load initial variables and assets for the camera object
        public Camera()
        {
            Rotation = 0.0f;
            Zoom = 1.0f;
            // Starts centred on the 1280 by 720 view, matching Reset, so that position (640, 360)
            // maps to the screen centre.
            Position = new Vector2(ViewportWidth/2,ViewportHeight/2);    //Set initial center position of the camera
        }

        //Method: Update()
        //Pre: Camera object is defined.
        //Post: Camera object is changed according to its update
        //Desc: This method moves the camera up the screen according to the current level speed.
        public void Update(Level currentLevel)
        {
            // Y decreases, so the camera climbs up the field at the scroll speed; at LevelSpeed
            // 700 and 1/60 s per frame that is about 11.7 units per frame. The level argument is
            // not used.
            Position.Y = Position.Y - Program.LevelSpeed * Program.ElapsedTime;
        }  
        
        //Method: GetTransformation()
        //Pre: Camera object and GraphicsDevice are defined
        //Post: Camera view matrix is considered
        //Desc: This method allows us to get the transformation matrix when we are drawing using SpriteBatch
        public Matrix GetTransformation(GraphicsDevice graphicsDevice)
        {
            // Order matters: move the camera position to the origin, then rotate and zoom around
            // it, then move it to the screen centre (640, 360), so rotation and zoom pivot on the
            // camera and not the world origin. The Z scale of 0 flattens depth, which a 2D
            // SpriteBatch ignores.
            TransformMatrix = 
                Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
                Matrix.CreateRotationZ(Rotation) *
                Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
		        Matrix.CreateTranslation(new Vector3(ViewportWidth/2, ViewportHeight/2, 0));
            return TransformMatrix;
        }

        //Method: Reset()
        //Pre: Camera object defined
        //Post: Camera position set to initial position
        //Desc: This method is called when the gamestate is reset so we can reset the camera
        public void Reset()
        {
            Position = new Vector2(ViewportWidth/2,ViewportHeight/2);
        }

        #endregion
    }
}
