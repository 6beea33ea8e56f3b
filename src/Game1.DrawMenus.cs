/*
 * Draws the game's menu and overlay screens (pause menu, main menu, player join screen, exit, quit
 * and restart confirmations, and a notice about online scores) and hands the level editor's draw
 * and update calls to the editor object. The methods that draw directly call spriteBatch.Draw
 * without beginning a batch, so the caller must already have begun it. The menus read the selected
 * option from currentMenu and place the highlight from menuHighlightPosition, both set elsewhere.
 * fileSaveErrorTimer fades the pause and join art, and pressStartColor colours the join prompt.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using System.Linq;
#endregion

namespace HyperShip
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws the pause overlay on top of whatever scene is already in the current batch, then
        /// the pause menu with the selected entry in white.
        /// </summary>
        private void DrawPaused()
        {
            // Ending the batch flushes the scene drawn so far. Beginning it again with no
            // arguments makes the overlay use default batch settings, whatever settings the scene
            // was drawn with.
            spriteBatch.End();
            spriteBatch.Begin();

            // The full-screen texture is tinted white at 0.75, so it is drawn at 75% strength and
            // the game scene behind stays partly visible.
            spriteBatch.Draw(black, new Rectangle(0, 0, 1280, 720), new Color(1.0f, 1.0f, 1.0f) * 0.75f);

            // While the timer is positive, the pause art is drawn scaled by LOAD_SCREEN_FRAME_TIME
            // instead of at full strength. Multiplying a Color scales all four channels, so this
            // fades the image rather than tinting it.
            if (fileSaveErrorTimer <= 0.0f)
            {
                spriteBatch.Draw(pause, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else
            {
                spriteBatch.Draw(pause, new Rectangle(0, 0, 1280, 720), new Color(1.0f, 1.0f, 1.0f) * LOAD_SCREEN_FRAME_TIME);
            }

            // The highlight is drawn before the labels, so the text sits on top of it.
            spriteBatch.Draw(menuHighlight, menuHighlightPosition, Color.White);

            menuCoin.Draw(spriteBatch, false);

            // Rows run from y 300 to 500 in steps of 50, and only the selected entry is white. A
            // value that matches no case draws no labels at all. Each label appears in all five
            // cases, so renaming or moving one means editing every case.
            switch (currentMenu.CurrentInGameMenuOption)
            {
                case InGameMenuOption.Resume:
                    Utilities.DrawCentered(menuSpriteFont, "Resume", 300, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Restart", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Quit", 500, Color.Gray, spriteBatch);
                    break;
                case InGameMenuOption.Restart:
                    Utilities.DrawCentered(menuSpriteFont, "Resume", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Restart", 350, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Quit", 500, Color.Gray, spriteBatch);
                    break;
                case InGameMenuOption.Options:
                    Utilities.DrawCentered(menuSpriteFont, "Resume", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Restart", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 400, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Quit", 500, Color.Gray, spriteBatch);
                    break;
                case InGameMenuOption.Help:
                    Utilities.DrawCentered(menuSpriteFont, "Resume", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Restart", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 450, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Quit", 500, Color.Gray, spriteBatch);
                    break;
                case InGameMenuOption.Quit:
                    Utilities.DrawCentered(menuSpriteFont, "Resume", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Restart", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Quit", 500, Color.White, spriteBatch);
                    break;
            }
        }

        /// <summary>
        /// Hands drawing to the editor, along with the camera, the block set, the content manager
        /// and the graphics device.
        /// </summary>
        private void DrawEditor()
        {
            currentEditor.Draw(spriteBatch, Content, currentCamera, currentBlocks, GraphicsDevice, true);
        }

        /// <summary>
        /// Draws the menu background with the exit confirmation image stretched over the full
        /// 1280x720 area.
        /// </summary>
        private void DrawExit()
        {
            DrawMenuBackground();

            spriteBatch.Draw(exitConfirmation, new Rectangle(0, 0, 1280, 720), Color.White);
        }

        /// <summary>
        /// Same layering as DrawExit, using the quit confirmation image.
        /// </summary>
        private void DrawQuitConfirmation()
        {
            DrawMenuBackground();

            spriteBatch.Draw(quitConfirmation, new Rectangle(0, 0, 1280, 720), Color.White);
        }

        /// <summary>
        /// Draws the restart prompt over the star field instead of the menu background.
        /// </summary>
        private void DrawRestartConfirmation()
        {
            currentStars.Draw(spriteBatch);

            spriteBatch.Draw(restart, new Rectangle(0, 0, 1280, 720), Color.White);
        }

        /// <summary>
        /// Shows the no-high-scores image plus a fixed message about online scores. The message is
        /// drawn line by line at x 80.
        /// </summary>
        private void DrawNoOnlineScores()
        {
            DrawMenuBackground();

            spriteBatch.Draw(noHighScores, new Rectangle(0, 0, 1280, 720), Color.White);
            // DrawString does not wrap text, so each sentence fragment is its own call. Lines are
            // placed 30 pixels apart from y 240 to 390. Longer text needs a new line and a new y
            // offset.
            spriteBatch.DrawString(scoreSpriteFont, "if you want online high scores try Hypership on iOS or WP7. Peer to peer sharing", new Vector2(80, 240), Color.White);

            spriteBatch.DrawString(scoreSpriteFont, "is the only available option on XBLIG and this works well only if a game reaches", new Vector2(80, 270), Color.White);

            spriteBatch.DrawString(scoreSpriteFont, "a critical mass of players. very very very few xblig ever do this. Adding online", new Vector2(80, 300), Color.White);

            spriteBatch.DrawString(scoreSpriteFont, "high scores is a big investment in development and testing time for a feature", new Vector2(80, 330), Color.White);

            spriteBatch.DrawString(scoreSpriteFont, "that likely will not be useful a few weeks after release of this game. Thus we", new Vector2(80, 360), Color.White);

            spriteBatch.DrawString(scoreSpriteFont, "have decided not to include this feature in this game. Sorry.", new Vector2(80, 390), Color.White);
        }

        /// <summary>
        /// Passes both the current and previous keyboard states, so the editor can compare them
        /// from frame to frame.
        /// </summary>
        private void UpdateEditor(GameTime gameTime)
        {
            currentEditor.Update(gameTime, currentKeyboardState, previousKeyboardState, currentCamera, Content);
        }

        /// <summary>
        /// Draws the join screen: one column per ship, showing either the active ship or an
        /// inactive placeholder with the join key. The start and cancel prompts appear only once a
        /// drawn ship is active.
        /// </summary>
        private void DrawJoin()
        {
            DrawMenuBackground();

            // Set to true once any drawn ship is active. It decides whether the start and cancel
            // prompts appear.
            bool active = false;

            if (fileSaveErrorTimer <= 0.0f)
            {
                spriteBatch.Draw(join, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else
            {
                spriteBatch.Draw(join, new Rectangle(0, 0, 1280, 720), new Color(1.0f, 1.0f, 1.0f) * LOAD_SCREEN_FRAME_TIME);
            }

            int i = 0;
            
            // Count() here is the LINQ extension, so it is evaluated again on each pass of the
            // loop.
            while (i < currentShips.CurrentShips.Count())
            {
                int xAdjust = 0;
                Color shipColor = Color.White;

                // The column and colour come from the ship's player index, not its place in the
                // list. An index that matches no case keeps offset 0 and white.
                switch (currentShips.CurrentShips[i].CurrentPlayerIndex)
                {
                    case PlayerIndex.One:
                        xAdjust = 00;
                        shipColor = new Color(1.0f, 0.0f, 0.0f);
                        break;
                    case PlayerIndex.Two:
                        xAdjust = 200;
                        shipColor = new Color(0.0f, 0.0f, 1.0f);
                        break;
                    case PlayerIndex.Three:
                        xAdjust = 400;
                        shipColor = new Color(0.0f, 1.0f, 0.0f);
                        break;
                    case PlayerIndex.Four:
                        xAdjust = 600;
                        shipColor = Color.Purple;
                        break;
                }

                // The 200 added here shifts every column right. Player One ends at offset 200 and
                // Player Four at 800. For example, Player Two gets 200 + 200 = 400, so its ship is
                // drawn at x 520 and its label at x 450, y 500.
                xAdjust += 200;

                string joinKey = "Press A";

                // On the PC build the prompt names the keyboard key instead of the pad button.
                if (Program.PCVersion)
                {
                    joinKey = "Space";
                }

                if (currentShips.CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                {
                    active = true;
                    // These assignments change the ship's real state, not just where it is drawn.
                    // Any code that runs after the join screen sees the ship at this column
                    // position.
                    currentShips.CurrentShips[i].Position = new Vector2(120 + xAdjust, 400);
                    // All three previous positions are set to the same point, so the ship's stored
                    // position history matches its display spot rather than where it was before.
                    currentShips.CurrentShips[i].PreviousPosition1 = currentShips.CurrentShips[i].Position;
                    currentShips.CurrentShips[i].PreviousPosition2 = currentShips.CurrentShips[i].Position;
                    currentShips.CurrentShips[i].PreviousPosition3 = currentShips.CurrentShips[i].Position;
                    currentShips.CurrentShips[i].Draw(spriteBatch);
                    spriteBatch.DrawString(menuSpriteFont, "Active", new Vector2(50 + xAdjust, 500), shipColor);
                }
                else
                {
                    spriteBatch.DrawString(menuSpriteFont, joinKey, new Vector2(50 + xAdjust, 500), shipColor);

                    // The placeholder sprite is chosen by list position i, while the column comes
                    // from the player index. The two match only if the list is in player order.
                    // Positions beyond 3 draw a label but no sprite.
                    switch (i)
                    {
                        case 0:
                            spriteBatch.Draw(inactiveShip1, new Vector2(120 + xAdjust, 400), Color.White);
                            break;
                        case 1:
                            spriteBatch.Draw(inactiveShip2, new Vector2(120 + xAdjust, 400), Color.White);
                            break;
                        case 2:
                            spriteBatch.Draw(inactiveShip3, new Vector2(120 + xAdjust, 400), Color.White);
                            break;
                        case 3:
                            spriteBatch.Draw(inactiveShip4, new Vector2(120 + xAdjust, 400), Color.White);
                            break;
                    }
                }

                // On the PC build the loop stops after the first ship. Only that ship is shown,
                // and only it can set active.
                if (Program.PCVersion)
                {
                    break;
                }

                i++;
            }

            // The start colour comes from pressStartColor, which is set elsewhere. The cancel line
            // is always red.
            if (active)
            {
                if (Program.PCVersion)
                {
                    Utilities.DrawCentered(menuSpriteFont, "Press Enter to Begin Game", 250, pressStartColor, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Press ESC to Cancel", 290, Color.Red, spriteBatch);
                }
                else
                {
                    Utilities.DrawCentered(menuSpriteFont, "Press Start to Begin Game", 250, pressStartColor, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Press B to Cancel", 290, Color.Red, spriteBatch);
                }
            }
        }

        /// <summary>
        /// Draws the main menu: background, highlight, seven options with the selected one in
        /// white, the store buttons, the title ships and the coin, in that order. Later items are
        /// drawn on top of earlier ones.
        /// </summary>
        private void DrawMainMenu()
        {
            DrawMenuBackground();

            spriteBatch.Draw(menuHighlight, menuHighlightPosition, Color.White);

            // Rows run from y 200 to 500 in steps of 50. As in the pause menu, every case repeats
            // all seven labels, and a value with no case draws none.
            switch (currentMenu.CurrentMenuOption)
            {
                case MenuOption.NewGame:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.Gray, spriteBatch);
                    break;
                case MenuOption.Awardments:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.Gray, spriteBatch);
                    break;
                case MenuOption.HighScores:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.Gray, spriteBatch);
                    break;
                case MenuOption.Options:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.Gray, spriteBatch);
                    break;
                case MenuOption.Help:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.Gray, spriteBatch);
                    break;
                case MenuOption.Credits:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.Gray, spriteBatch);
                    break;
                case MenuOption.Exit:
                    Utilities.DrawCentered(menuSpriteFont, "Start Game", 200, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Awardments", 250, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "High Scores", 300, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Options", 350, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Help", 400, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Credits", 450, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Exit", 500, Color.White, spriteBatch);
                    break;
            }

            // In trial mode, More Games and Buy Now sit side by side at x 150 and x 780. The full
            // version shows only More Games, moved to x 680. Both are drawn at their texture's own
            // size at y 580.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                spriteBatch.Draw(moreGames, new Rectangle(150, 580, moreGames.Width, moreGames.Height), Color.White);
                spriteBatch.Draw(buyNow, new Rectangle(780, 580, buyNow.Width, buyNow.Height), Color.White);
            }
            else
            {
                spriteBatch.Draw(moreGames, new Rectangle(680, 580, moreGames.Width, moreGames.Height), Color.White);
            }

            // The title ships are drawn after the menu text, so they overlap it where they cross.
            for (int i = 0; i < titleShips.Count; i++)
            {
                titleShips[i].Draw(spriteBatch);
            }

            // The coin is drawn last, so it is on top of everything else on the main menu.
            menuCoin.Draw(spriteBatch, false);
        }
    }
}
