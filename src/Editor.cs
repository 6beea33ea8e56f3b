/*
 * Runs an in-game wave editor. Each frame, Update turns edge-triggered key presses and fresh left
 * clicks into camera moves and mode or type changes. It also adds, removes or selects blocks and
 * items in the current wave, placing them at grid-snapped world positions. Draw then paints the
 * wave and a cursor preview under the camera transform, followed by a screen-space help overlay.
 * Update stores the polled mouse state that Draw and the mouse helpers read, so Draw follows the
 * last Update. Saving sorts and de-duplicates the wave in place before writing it as text, and
 * loading hands the file name to the wave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace HyperShip
{
    public class Editor
    {
        #region Constants
        /// <summary>
        /// Block types cycle from 1 to MAX_BLOCK_ID inclusive and are cast straight to
        /// Block.BlockType, so this bound sets which enum values can be reached.
        /// </summary>
        const int MAX_BLOCK_ID = 36;
        /// <summary>
        /// Item types cycle in the same inclusive range starting at 1 and are cast to ItemType.
        /// </summary>
        const int MAX_ITEM_ID = 10;
        /// <summary>
        /// World units per second for arrow-key scrolling, scaled by frame time; at 60 frames a
        /// second a held key moves the camera about 2500 / 60 ≈ 41.7 units a frame.
        /// </summary>
        const int CAMERA_SPEED = 2500;
        #endregion

        #region Fields
        private SpriteFont debugSpriteFont;
        private Stars debugStars;
        /// <summary>
        /// Polled once per Update and read again by Draw and the mouse helpers, so they all see the
        /// mouse as it was at the last Update.
        /// </summary>
        private MouseState currentMouseState;
        /// <summary>
        /// Copied from currentMouseState at the very end of Update. Comparing the two makes a click
        /// act once, when the button goes down, rather than on every frame it is held.
        /// </summary>
        private MouseState previousMouseState;
        /// <summary>
        /// Snap setting kept in 1..4 by the S-key cycle. 1 uses the raw mouse point, while 2, 3 and
        /// 4 snap to 16, 32 and 64 unit grids in FindGridLocation and the HUD label.
        /// </summary>
        private int snapToGrid;
        private Wave currentWave;
        /// <summary>
        /// File name used by both save and load, so F1 followed by F2 goes through the same file.
        /// </summary>
        private String saveFile;
        /// <summary>
        /// Tinted at draw time for the 16x16 cursor square; black is the shading rectangle drawn
        /// when WindowsPhoneMode is on.
        /// </summary>
        private Texture2D red;
        private Texture2D black;
        private EditorMode editorMode;
        private ItemMode itemMode;
        private BlockMode blockMode;
        /// <summary>
        /// Block type being placed, exposed as CurrentBlockID; it is not the identity of a placed
        /// block, which is held in currentBlockID below.
        /// </summary>
        private int blockID;
        private int itemID;
        private bool windowsPhoneMode;
        /// <summary>
        /// BlockID of the block chosen in Select mode, or null when the last Select click hit
        /// nothing. The speed keys and the HUD act only on the first block carrying this ID.
        /// </summary>
        private int? currentBlockID;
        #endregion

        #region Accessors
        public EditorMode CurrentEditorMode
        {
            get { return editorMode; }
            set { editorMode = value; }
        }

        public BlockMode CurrentBlockMode
        {
            get { return blockMode; }
            set { blockMode = value; }
        }

        public ItemMode CurrentItemMode
        {
            get { return itemMode; }
            set { itemMode = value; }
        }

        public int CurrentBlockID
        {
            get { return blockID; }
            set { blockID = value; }
        }

        public int CurrentItemID
        {
            get { return itemID; }
            set { itemID = value; }
        }

        public bool WindowsPhoneMode
        {
            get { return windowsPhoneMode; }
            set { windowsPhoneMode = value; }
        }
        #endregion

        /// <summary>
        /// Loads the debug font and textures and sets the starting state. It starts in Blocks mode
        /// with Add for both blocks and items, type 1 for both, snapping off, and a new Wave built
        /// from content.
        /// </summary>
        public Editor(ContentManager content)
        {
            debugSpriteFont = content.Load<SpriteFont>("Fonts\\Debug");
            red = content.Load<Texture2D>("Debug\\Red");
            black = content.Load<Texture2D>("Debug\\Black");
            debugStars = new Stars(content);
            CurrentEditorMode = EditorMode.Blocks;
            CurrentItemMode = ItemMode.Add;
            CurrentBlockID = 1;
            CurrentItemID = 1;
            snapToGrid = 1;
            currentWave = new Wave(content, 1);
            saveFile = "Wave0.txt";
            CurrentBlockMode = BlockMode.Add;
            WindowsPhoneMode = false;
        }

        #region Update
        /// <summary>
        /// Processes one frame of input in a fixed order: camera, file keys, snap, mode switch,
        /// mode-specific keys, then mouse clicks. Because the mode switch runs first, a Space press
        /// in the same frame as A, R, Enter or a click sends those to the new mode. Every key test
        /// pairs IsKeyDown now with IsKeyUp in the previous state, so a held key acts once.
        /// </summary>
        public void Update(GameTime gameTime, KeyboardState currentKeyboardState, KeyboardState previousKeyboardState, Camera currentCamera, ContentManager content)
        {
            #region Local Variables
            // Seconds since the last frame; multiplying CAMERA_SPEED by it keeps scroll speed
            // independent of frame rate.
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            currentMouseState = Mouse.GetState();
            #endregion

            #region Camera
            // Up decreases Y with no limit, so the view can scroll upward indefinitely.
            if (currentKeyboardState.IsKeyDown(Keys.Up))
            {
                currentCamera.Position = new Vector2(currentCamera.Position.X, currentCamera.Position.Y - (deltaTime * CAMERA_SPEED));
            }
            // Down is clamped at camera Y 360. At that clamp the mouse helper maps screen Y 100 to
            // world Y 100, while smaller camera Y values map it lower; for example, camera Y 0
            // gives -260.
            if (currentKeyboardState.IsKeyDown(Keys.Down))
            {
                currentCamera.Position = new Vector2(currentCamera.Position.X, currentCamera.Position.Y + (deltaTime * CAMERA_SPEED));
                if (currentCamera.Position.Y > 360)
                {
                    currentCamera.Position = new Vector2(currentCamera.Position.X, 360);
                }
            }
            #endregion

            #region File Functions
            if (currentKeyboardState.IsKeyDown(Keys.F1) && previousKeyboardState.IsKeyUp(Keys.F1))
            {
                SaveFile();
            }
            if (currentKeyboardState.IsKeyDown(Keys.F2) && previousKeyboardState.IsKeyUp(Keys.F2))
            {
                LoadFile(content);
            }
            // D7 only flips the flag; Draw uses it to choose the shading rectangle and the title
            // text.
            if (currentKeyboardState.IsKeyDown(Keys.D7) && previousKeyboardState.IsKeyUp(Keys.D7))
            {
                WindowsPhoneMode = !WindowsPhoneMode;
            }
            #endregion

            #region SnapTo Function
            // Cycles 1→2→3→4→1, so values outside 1..4 are never produced here.
            if (currentKeyboardState.IsKeyDown(Keys.S) && previousKeyboardState.IsKeyUp(Keys.S))
            {
                if (snapToGrid < 4)
                {
                    snapToGrid += 1;
                }
                else
                {
                    snapToGrid = 1;
                }
            }
            #endregion

            #region Change Editor Function
            // Cycles the mode Blocks → Items → Select → Blocks.
            if (currentKeyboardState.IsKeyDown(Keys.Space) && previousKeyboardState.IsKeyUp(Keys.Space))
            {
                if (CurrentEditorMode == EditorMode.Blocks)
                {
                    CurrentEditorMode = EditorMode.Items;
                }
                else if (CurrentEditorMode == EditorMode.Items)
                {
                    CurrentEditorMode = EditorMode.Select;
                }
                else
                {
                    CurrentEditorMode = EditorMode.Blocks;
                }
            }
            #endregion

            #region Editor Mode Specifics
            switch (CurrentEditorMode)
            {
                case EditorMode.Blocks:
                    {
                        //Change Block Type
                        if (currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
                        {
                            // Checks the bound before incrementing, so Enter at 36 wraps to 1 and
                            // the type never leaves 1..36.
                            if (CurrentBlockID < MAX_BLOCK_ID)
                            {
                                CurrentBlockID += 1;
                            }
                            else
                            {
                                CurrentBlockID = 1;
                            }
                        }
                        // RightShift steps back, wrapping from 1 to MAX_BLOCK_ID.
                        if (currentKeyboardState.IsKeyDown(Keys.RightShift) && previousKeyboardState.IsKeyUp(Keys.RightShift))
                        {
                            if (CurrentBlockID > 1)
                            {
                                CurrentBlockID -= 1;
                            }
                            else
                            {
                                CurrentBlockID = MAX_BLOCK_ID;
                            }
                        }

                        //Change Block Add/Remove
                        if (currentKeyboardState.IsKeyDown(Keys.A) && previousKeyboardState.IsKeyUp(Keys.A))
                        {
                            CurrentBlockMode = BlockMode.Add;
                        }
                        if (currentKeyboardState.IsKeyDown(Keys.R) && previousKeyboardState.IsKeyUp(Keys.R))
                        {
                            CurrentBlockMode = BlockMode.Remove;
                        }
                        break;
                    }
                case EditorMode.Items:
                    {
                        //Change Item Mode
                        if (currentKeyboardState.IsKeyDown(Keys.A) && previousKeyboardState.IsKeyUp(Keys.A))
                        {
                            CurrentItemMode = ItemMode.Add;
                        }
                        if (currentKeyboardState.IsKeyDown(Keys.R) && previousKeyboardState.IsKeyUp(Keys.R))
                        {
                            CurrentItemMode = ItemMode.Remove;
                        }
                        if (currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
                        {
                            // Increments first and then corrects: 10 becomes 11 and is reset to 1,
                            // ending the same way as the block cycle.
                            CurrentItemID += 1;
                            if (CurrentItemID > MAX_ITEM_ID)
                            {
                                CurrentItemID = 1;
                            }
                        }
                        if (currentKeyboardState.IsKeyDown(Keys.RightShift) && previousKeyboardState.IsKeyUp(Keys.RightShift))
                        {
                            // From 1 this gives 0, which is replaced by MAX_ITEM_ID.
                            CurrentItemID -= 1;
                            if (CurrentItemID < 1)
                            {
                                CurrentItemID = MAX_ITEM_ID;
                            }
                        }
                        break;
                    }
                case EditorMode.Select:
                    {
                        // Plus and minus nudge the selected block's horizontal speed by 5, and the
                        // close and open bracket keys by 50, leaving Y speed unchanged. With
                        // nothing selected these keys do nothing.
                        if (currentKeyboardState.IsKeyDown(Keys.OemPlus) && previousKeyboardState.IsKeyUp(Keys.OemPlus))
                        {
                            if (currentBlockID != null)
                            {
                                foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                                {
                                    // Only the first block with a matching ID changes, because of
                                    // the break.
                                    if (currentBlockID == currentBlock.BlockID)
                                    {
                                        currentBlock.Speed = new Vector2(currentBlock.Speed.X + 5, currentBlock.Speed.Y);
                                        break;
                                    }
                                }
                            }
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.OemCloseBrackets) && previousKeyboardState.IsKeyUp(Keys.OemCloseBrackets))
                        {
                            if (currentBlockID != null)
                            {
                                foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                                {
                                    if (currentBlockID == currentBlock.BlockID)
                                    {
                                        currentBlock.Speed = new Vector2(currentBlock.Speed.X + 50, currentBlock.Speed.Y);
                                        break;
                                    }
                                }
                            }
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.OemMinus) && previousKeyboardState.IsKeyUp(Keys.OemMinus))
                        {
                            if (currentBlockID != null)
                            {
                                foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                                {
                                    if (currentBlockID == currentBlock.BlockID)
                                    {
                                        currentBlock.Speed = new Vector2(currentBlock.Speed.X - 5, currentBlock.Speed.Y);
                                        break;
                                    }
                                }
                            }
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.OemOpenBrackets) && previousKeyboardState.IsKeyUp(Keys.OemOpenBrackets))
                        {
                            if (currentBlockID != null)
                            {
                                foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                                {
                                    if (currentBlockID == currentBlock.BlockID)
                                    {
                                        currentBlock.Speed = new Vector2(currentBlock.Speed.X - 50, currentBlock.Speed.Y);
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
            #endregion

            #region Respondant to Updated Mouse State
            // Acts only on the press edge: Pressed now and not Pressed in the mouse state saved at
            // the end of the previous Update.
            if (currentMouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton != ButtonState.Pressed)
            {
                switch (CurrentEditorMode)
                {
                    case EditorMode.Blocks:
                        if (CurrentBlockMode == BlockMode.Add)
                        {
                            // The cast relies on CurrentBlockID holding a BlockType value, which
                            // the 1..MAX_BLOCK_ID cycle keeps.
                            Block currentBlock = new Block(content, (Block.BlockType)CurrentBlockID);
                            currentBlock.Position = FindGridLocation(new Vector2(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera)));
                            // A new ID goes one past the largest existing ID, or 0 for an empty
                            // list. For IDs 0, 3, 1: 0 raises it to 1, 3 raises it to 4, and 1 is
                            // below 4, so the new block gets 4. Gaps left by removals are not
                            // reused.
                            int largestBlockID = 0;
                            foreach (Block tempBlock in currentWave.CurrentBlocks.ListOfBlocks)
                            {
                                if (tempBlock.BlockID >= largestBlockID)
                                {
                                    largestBlockID = tempBlock.BlockID + 1;
                                }
                            }
                            currentBlock.BlockID = largestBlockID;
                            currentWave.CurrentBlocks.ListOfBlocks.Add(currentBlock);
                        }
                        else
                        {
                            // The hit area is a 16x16 square whose top-left corner is the
                            // unsnapped mouse point, the same square Draw shows as the cursor.
                            Rectangle selectionRectangle = new Rectangle(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera), 16, 16);
                            foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                            {
                                if (currentBlock.CollissionRectangle.Intersects(selectionRectangle))
                                {
                                    // Only the first intersecting block is removed. Breaking right
                                    // after the removal also stops the foreach from moving on
                                    // through a list it has just changed.
                                    currentWave.CurrentBlocks.ListOfBlocks.Remove(currentBlock);
                                    break;
                                }
                            }
                        }
                        break;
                    case EditorMode.Items:
                        if (CurrentItemMode == ItemMode.Add)
                        {
                            // Items are given no ID, and Select mode only searches blocks.
                            Item currentItem = new Item(content, (ItemType)CurrentItemID);
                            currentItem.Position = FindGridLocation(new Vector2(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera)));
                            currentWave.CurrentItems.ListOfItems.Add(currentItem);
                        }
                        else
                        {
                            Rectangle selectionRectangle = new Rectangle(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera), 16, 16);
                            foreach (Item currentItem in currentWave.CurrentItems.ListOfItems)
                            {
                                if (currentItem.CollissionRectangle.Intersects(selectionRectangle))
                                {
                                    currentWave.CurrentItems.ListOfItems.Remove(currentItem);
                                    break;
                                }
                            }
                        }
                        break;
                    // Picks the first block under the cursor square; a click on empty space clears
                    // the selection to null.
                    case EditorMode.Select:
                        {
                            Rectangle selectionRectangle = new Rectangle(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera), 16, 16);
                            bool success = false;
                            foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                            {
                                if (currentBlock.CollissionRectangle.Intersects(selectionRectangle))
                                {
                                    currentBlockID = currentBlock.BlockID;
                                    success = true;
                                    break;
                                }
                            }
                            if (!success)
                            {
                                currentBlockID = null;
                            }
                            break;
                        }
                }
            }
            #endregion

            #region Update Previous Mouse States
            previousMouseState = currentMouseState;
            #endregion
        }
        #endregion

        #region Draw
        /// <summary>
        /// Must be called while the caller has a batch begun. It draws stars into that batch and
        /// ends it, then begins a camera-transformed batch for the wave and cursor and ends that
        /// too. It returns with a fresh screen-space batch still begun, which the caller has to
        /// end. The isEditor flag reaches only the cursor preview; the wave's own blocks and items
        /// are drawn with true.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, ContentManager content, Camera currentCamera, Blocks currentBlocks, GraphicsDevice graphicsDevice, bool isEditor)
        {
            #region Draw Background
            debugStars.Draw(spriteBatch);
            spriteBatch.End();
            #endregion

            #region Editor Until End
            // Everything until the next End uses the camera matrix, so positions in this batch are
            // world units.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, currentCamera.GetTransformation(graphicsDevice));
            currentWave.CurrentBlocks.Draw(spriteBatch, true, currentCamera);
            currentWave.CurrentItems.Draw(spriteBatch, true, currentCamera);

            switch (CurrentEditorMode)
            {
                case EditorMode.Blocks:
                    if (CurrentBlockMode == BlockMode.Add)
                    {
                        // The preview is a fresh Block built every frame at the snapped position,
                        // so it appears exactly where a click would place it.
                        Block newBlock = new Block(content, (Block.BlockType)CurrentBlockID);
                        newBlock.Position = FindGridLocation(new Vector2(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera)));
                        newBlock.Draw(spriteBatch, isEditor);
                    }
                    else
                    {
                        Rectangle selectionRectangle = new Rectangle(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera), 16, 16);
                        // Orange at 75 percent: multiplying the color scales every channel
                        // including alpha, which AlphaBlend draws as a translucent square.
                        spriteBatch.Draw(red, selectionRectangle, new Color(1, .5f, 0) * .75f);
                    }
                    break;
                case EditorMode.Items:
                    if (CurrentItemMode == ItemMode.Add)
                    {
                        // Same per-frame preview as for blocks, built from the current item type.
                        Item newItem = new Item(content, (ItemType)CurrentItemID);
                        newItem.Position = FindGridLocation(new Vector2(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera)));
                        newItem.Draw(spriteBatch, isEditor);
                    }
                    else
                    {
                        Rectangle selectionRectangle = new Rectangle(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera), 16, 16);
                        spriteBatch.Draw(red, selectionRectangle, new Color(1, .5f, 0) * .75f);
                    }
                    break;
                case EditorMode.Select:
                    {
                        Rectangle selectionRectangle = new Rectangle(GetAbsoluteMouseXPosition(currentCamera), GetAbsoluteMouseYPosition(currentCamera), 16, 16);
                        spriteBatch.Draw(red, selectionRectangle, new Color(1, .5f, 0) * .75f);
                        break;
                    }

            }

            // Drawn inside the camera batch so the speed labels move with their blocks.
            DrawBlockSpeed(spriteBatch);
            spriteBatch.End();
            #endregion

            #region Debug
            // Default Begin without a matrix, so the overlay stays fixed in screen coordinates.
            spriteBatch.Begin();

            if (WindowsPhoneMode)
            {
                // Darkens an 800-wide strip starting at screen X 480 over the full 720 height with
                // black at 70 percent.
                spriteBatch.Draw(black, new Rectangle(480, 0, 800, 720), new Color(1f, 1f, 1f) * .7f);
                Utilities.DrawCentered(debugSpriteFont, "Editor - WP7", 20, Color.Red, spriteBatch);
            }
            else
            {
                Utilities.DrawCentered(debugSpriteFont, "Editor - 360", 20, Color.Red, spriteBatch);
            }
            Utilities.DrawCentered(debugSpriteFont, CurrentEditorMode.ToString(), 60, Color.Red, spriteBatch);
            if (CurrentEditorMode == EditorMode.Blocks)
            {
                Utilities.DrawCentered(debugSpriteFont, ((Block.BlockType)CurrentBlockID).ToString(), 80, Color.Red, spriteBatch);
                Utilities.DrawCentered(debugSpriteFont, CurrentBlockMode.ToString(), 100, Color.Red, spriteBatch);
                spriteBatch.DrawString(debugSpriteFont, "A - Add", new Vector2(800, 60), Color.Green);
                spriteBatch.DrawString(debugSpriteFont, "R - Remove", new Vector2(800, 80), Color.Green);
            }
            if (CurrentEditorMode == EditorMode.Items)
            {
                Utilities.DrawCentered(debugSpriteFont, ((ItemType)CurrentItemID).ToString(), 80, Color.Red, spriteBatch);
                Utilities.DrawCentered(debugSpriteFont, CurrentItemMode.ToString(), 100, Color.Red, spriteBatch);
                spriteBatch.DrawString(debugSpriteFont, "A - Add", new Vector2(800, 60), Color.Green);
                spriteBatch.DrawString(debugSpriteFont, "R - Remove", new Vector2(800, 80), Color.Green);
            }
            if (CurrentEditorMode == EditorMode.Select)
            {
                // Shows the selected ID and, below it, the X speed of the first block carrying
                // that ID.
                if (currentBlockID != null)
                {
                    Utilities.DrawCentered(debugSpriteFont, "BlockID: " + currentBlockID, 80, Color.Red, spriteBatch);
                }
                else
                {
                    Utilities.DrawCentered(debugSpriteFont, "BlockID: None", 80, Color.Red, spriteBatch);
                }
                if (currentBlockID != null)
                {
                    foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
                    {
                        if (currentBlockID == currentBlock.BlockID)
                        {
                            Utilities.DrawCentered(debugSpriteFont, "Speed: " + currentBlock.Speed.X, 100, Color.Red, spriteBatch);
                            break;
                        }
                    }
                }
            }
            spriteBatch.DrawString(debugSpriteFont, "Camera: " + currentCamera.Position.X + "," + currentCamera.Position.Y, new Vector2(800, 20), Color.Green);
            // The label follows the same 1..4 mapping as FindGridLocation.
            switch (snapToGrid)
            {
                case 1:
                    spriteBatch.DrawString(debugSpriteFont, "Off - S to Toggle SnapTo", new Vector2(800, 40), Color.Green);
                    break;
                case 2:
                    spriteBatch.DrawString(debugSpriteFont, "16x16 - S to Toggle SnapTo", new Vector2(800, 40), Color.Green);
                    break;
                case 3:
                    spriteBatch.DrawString(debugSpriteFont, "32x32 - S to Toggle SnapTo", new Vector2(800, 40), Color.Green);
                    break;
                case 4:
                    spriteBatch.DrawString(debugSpriteFont, "64x64 - S to Toggle SnapTo", new Vector2(800, 40), Color.Green);
                    break;
            }
            spriteBatch.DrawString(debugSpriteFont, "F1 - Save", new Vector2(50, 600), Color.Orange);
            spriteBatch.DrawString(debugSpriteFont, "F2 - Load", new Vector2(50, 630), Color.Orange);
            spriteBatch.DrawString(debugSpriteFont, "Space - Change Mode", new Vector2(50, 660), Color.Orange);
            // Shows the raw X with the camera-adjusted Y, the same pair the placement code uses.
            spriteBatch.DrawString(debugSpriteFont, "Mouse - " + currentMouseState.X.ToString() + "," + GetAbsoluteMouseYPosition(currentCamera).ToString(), new Vector2(50, 690), Color.Orange);
            #endregion
        }
        #endregion

        #region Draw Block Speed
        /// <summary>
        /// Labels every block that has a nonzero horizontal speed with that speed, 5 units right of
        /// and below its position; blocks with speed 0 get no label.
        /// </summary>
        private void DrawBlockSpeed(SpriteBatch spriteBatch)
        {
            foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
            {
                if (currentBlock.Speed.X != 0)
                {
                    spriteBatch.DrawString(debugSpriteFont, currentBlock.Speed.X.ToString(), new Vector2(currentBlock.Position.X + 5, currentBlock.Position.Y + 5), Color.Red);
                }
            }
        }
        #endregion

        #region LoadFile
        /// <summary>
        /// Passes the save file name to the wave's own loader; how existing blocks and items are
        /// handled is up to Wave.Load.
        /// </summary>
        private void LoadFile(ContentManager content)
        {
            currentWave.Load(content, saveFile);
        }
        #endregion

        #region SaveFile
        /// <summary>
        /// File.WriteAllText replaces any existing file of that name and throws if the Waves folder
        /// does not exist.
        /// </summary>
        private void SaveFile()
        {
            // Written where Wave.Load reads the waves, the Waves folder beside the game.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Waves", saveFile), CreateSaveText());
        }
        #endregion

        #region Text Create
        /// <summary>
        /// Builds the save text and also rewrites the wave's lists in place. Blocks and items are
        /// sorted, passed through the duplicate-removal helpers, and assigned back, so afterwards
        /// the editor shows exactly what was saved.
        /// </summary>
        private string CreateSaveText()
        {
            //Create the save text
            currentWave.CurrentBlocks.SortBlocks();
            currentWave.CurrentItems.SortItems();
            currentWave.CurrentBlocks.ListOfBlocks = Utilities.RemoveDuplicateBlocks(currentWave.CurrentBlocks.ListOfBlocks);
            currentWave.CurrentItems.ListOfItems = Utilities.RemoveDuplicateItems(currentWave.CurrentItems.ListOfItems);


            string saveText = string.Empty;

            // Each section is a header line, one comma-separated line per entry, then an *END*
            // line and a blank line.
            saveText += "- Blocks (type,x,y)" + Environment.NewLine;

            foreach (Block currentBlock in currentWave.CurrentBlocks.ListOfBlocks)
            {
                // Block lines carry four fields: numeric type, X, Y and horizontal speed. For
                // example, type 3 at (96, -32) with speed 50 writes "3, 96, -32, 50".
                saveText += Convert.ToInt32(currentBlock.CurrentBlockType).ToString() + ", " + currentBlock.Position.X.ToString() + ", " + currentBlock.Position.Y.ToString() + ", " + currentBlock.Speed.X.ToString() + Environment.NewLine;
            }

            saveText += "*END*" + Environment.NewLine;
            saveText += Environment.NewLine;


            saveText += "- Items (type,x,y)" + Environment.NewLine;

            foreach (Item currentItem in currentWave.CurrentItems.ListOfItems)
            {
                // Item lines have only three fields: type, X and Y.
                saveText += Convert.ToInt32(currentItem.CurrentItemType).ToString() + ", " + currentItem.Position.X.ToString() + ", " + currentItem.Position.Y.ToString() + Environment.NewLine;
            }

            saveText += "*END*" + Environment.NewLine;
            saveText += Environment.NewLine;

            return saveText;
        }
        #endregion

        #region Mouse Helper Functions
        /// <summary>
        /// Converts screen Y to world Y as screen Y + camera Y - 360, and Convert.ToInt32 rounds to
        /// the nearest integer. For example, camera Y 200 and mouse Y 100 give -60.
        /// </summary>
        private int GetAbsoluteMouseYPosition(Camera currentCamera)
        {
            return Convert.ToInt32(currentMouseState.Y + currentCamera.Position.Y - 360);
        }
        /// <summary>
        /// X is the raw screen X, with no camera offset.
        /// </summary>
        private int GetAbsoluteMouseXPosition(Camera currentCamera)
        {
            return currentMouseState.X;
        }
        #endregion

        #region SnapTo Helper Functions
        /// <summary>
        /// Snaps a point down to the top-left corner of its grid cell, or returns it unchanged when
        /// snapping is off. Floor rather than truncation puts negative coordinates in the lower
        /// cell. With a grid of 32, X 100 gives floor(3.125) = 3 → 96, and Y -10 gives
        /// floor(-0.3125) = -1 → -32.
        /// </summary>
        public Vector2 FindGridLocation(Vector2 inputVector)
        {
            int gridSize = 0;
            switch (snapToGrid)
            {
                case 1:
                    return inputVector;
                case 2:
                    gridSize = 16;
                    break;
                case 3:
                    gridSize = 32;
                    break;
                case 4:
                    gridSize = 64;
                    break;
            }
            float x = Convert.ToInt64(Math.Floor((double)inputVector.X / gridSize));
            float y = Convert.ToInt64(Math.Floor((double)inputVector.Y / gridSize));
            return new Vector2(x * gridSize, y * gridSize);
        }
        #endregion
    }
}
