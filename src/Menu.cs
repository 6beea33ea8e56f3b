/*
 * Holds the selection state for the game's three menus (main, in-game and game-over) plus a
 * help-page counter, all as plain read-write properties with no checks. The constructor sets the
 * starting selections, and callers read and change the values directly.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO.IsolatedStorage;
#endregion //using

namespace HyperShip
{
	/// <summary>
	/// General menu class
	/// </summary>
	public class Menu
	{
        private MenuOption currentMenuOption;
        private InGameMenuOption currentInGameMenuOption;
        private GameOverMenuOption currentGameOverMenuOption;
        /// <summary>
        /// Current help page; nothing in this class keeps it between 1 and MaxHelpScreen, so
        /// callers stepping through pages must clamp it themselves.
        /// </summary>
        private int helpScreen;
        private int maxHelpScreen;

        public MenuOption CurrentMenuOption
        {
            get { return currentMenuOption; }
            set { currentMenuOption = value; }
        }

        public InGameMenuOption CurrentInGameMenuOption
        {
            get { return currentInGameMenuOption; }
            set { currentInGameMenuOption = value; }
        }

        public GameOverMenuOption CurrentGameOverMenuOption
        {
            get { return currentGameOverMenuOption; }
            set { currentGameOverMenuOption = value; }
        }

        public int HelpScreen
        {
            get { return helpScreen; }
            set { helpScreen = value; }
        }

        public int MaxHelpScreen
        {
            get { return maxHelpScreen; }
            set { maxHelpScreen = value; }
        }

        /// <summary>
        /// Menu constructor
        /// </summary>
        public Menu()
        {
            //Set up inital values for the menu
            CurrentMenuOption = MenuOption.NewGame;
            CurrentInGameMenuOption = InGameMenuOption.Resume;
            CurrentGameOverMenuOption = GameOverMenuOption.TryAgain;
            // Pages count from 1, so with a maximum of 4 the valid pages run from 1 to 4.
            HelpScreen = 1;
            MaxHelpScreen = 4;
        }
	}
}
