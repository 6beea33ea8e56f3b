/*
 * Represents one award entry in an awards list. The constructor loads the on and off icons and the
 * list font through the given ContentManager, then picks a fixed description and title from the
 * award type. Draw renders the entry as one row at Position. Complete chooses between the lit and
 * dimmed look, and the caller supplies both the row position and the number shown before the
 * title.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HyperShip
{
    public class Awardment
    {
        /// <summary>
        /// Drawn when Complete is true; its width and height also size the icon in the incomplete
        /// branch.
        /// </summary>
        private Texture2D awardmentSmallIconOn;
        private Texture2D awardmentSmallIconOff;
        private SpriteFont awardmentListText;
        /// <summary>
        /// Dim colour used for both text lines while the award is not complete.
        /// </summary>
        private Color inactiveColor;
        
        /// <summary>
        /// Description and AwardmentName are set only by the constructor switch; an AwardmentType
        /// with no matching case leaves both null, and string concatenation in Draw then treats
        /// them as empty text.
        /// </summary>
        public string Description;
        public string AwardmentName;
        public AwardmentType CurrentAwardmentType;
        /// <summary>
        /// Top-left of the row in screen pixels; it starts at zero, so a caller must place it
        /// before drawing or every entry lands at the origin.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Starts false; Draw picks the lit or dimmed rendering from this flag.
        /// </summary>
        public bool Complete;

        /// <summary>
        /// Every instance loads the same three asset names; ContentManager caches loaded assets by
        /// name, so later instances reuse them.
        /// </summary>
        public Awardment(AwardmentType initialAwardmentType, ContentManager content)
        {

            Position = Vector2.Zero;
            CurrentAwardmentType = initialAwardmentType;
            Complete = false;
            // Each float channel is a quarter of full intensity with alpha left opaque, so
            // incomplete rows read as dark gray.
            inactiveColor = new Color(.25f, .25f, .25f);
            awardmentSmallIconOn = content.Load<Texture2D>("UI\\AwardmentIconSmallOn");
            awardmentSmallIconOff = content.Load<Texture2D>("UI\\AwardmentIconSmallOff");

            awardmentListText = content.Load<SpriteFont>(@"Fonts\AwardmentFont");
            // Set up the awardment based on Type
            switch (CurrentAwardmentType)
            {
                // Each case maps one type to a fixed text pair; a new AwardmentType value needs
                // its own case here to get visible text.
                case AwardmentType.ReachMaxSpeed:
                    Description = "Max Speed Attained";
                    AwardmentName = "All She's Got";
                    break;
                case AwardmentType.Reach1200Speed:
                    Description = "Reach 1200 Speed";
                    AwardmentName = "Quick as a Fox";
                    break;
                case AwardmentType.Reach1500Speed:
                    Description = "Reach 1500 Speed";
                    AwardmentName = "Quick as a Super Fox";
                    break;
                case AwardmentType.DestroyGiantAsteroid:
                    Description = "Destroy Giant Asteroid";
                    AwardmentName = "The Bigger They Are";
                    break;
                case AwardmentType.CompleteAllWaves:
                    Description = "Complete All Normal Waves";
                    AwardmentName = "Not Bad, Do It Again";
                    break;
                case AwardmentType.CompleteAllHardCoreWaves:
                    Description = "Complete All Hardcore Waves";
                    AwardmentName = "Ace of Space";
                    break;
                case AwardmentType.CompleteAllCoinDownWaves:
                    Description = "Complete All Coin Down Waves";
                    AwardmentName = "math wiz you is";
                    break;
                case AwardmentType.Collect1000Coins:
                    Description = "Collect 1000 Coins";
                    AwardmentName = "What Nice Coins";
                    break;
                case AwardmentType.Collect2000Coins:
                    Description = "Collect 2000 Coins";
                    AwardmentName = "The Better To Spend";
                    break;
                case AwardmentType.Collect200CoinDown:
                    Description = "Reach 200 Coins In Coin Down";
                    AwardmentName = "Coins keep Ticking Away";
                    break;
                case AwardmentType.Score150k:
                    Description = "Score 150,000 Points";
                    AwardmentName = "Points Aren't Money";
                    break;
                case AwardmentType.CompleteWavesTwice:
                    Description = "Complete All Waves Twice";
                    AwardmentName = "Twice As Nice";
                    break;
                case AwardmentType.TenGreenCoins:
                    Description = "Collect 10 Green Coins";
                    AwardmentName = "Gotta Catch Some of Them";
                    break;
                case AwardmentType.DestorySpaceMines:
                    Description = "Destroy 15 Space Mines";
                    AwardmentName = "Space Mine Sweeper";
                    break;
                case AwardmentType.FiveXMultiplier:
                    Description = "Get 5x Score Multiplier";
                    AwardmentName = "The Points Will Flow";
                    break;
                case AwardmentType.ItTakesTwo:
                    Description = "Complete Wave 2 With 2 Players";
                    AwardmentName = "It Takes Two";
                    break;
                case AwardmentType.FunSloth:
                    Description = "Find and capture the fun Sloth";
                    AwardmentName = "sloths are fun";
                    break;
                case AwardmentType.NoFiring:
                    Description = "Complete a Wave without firing";
                    AwardmentName = "Man of peace";
                    break;
                case AwardmentType.ThreeBombs:
                    Description = "hold three bombs at once";
                    AwardmentName = "Pack rat";
                    break;
                case AwardmentType.SpaceBees:
                    Description = "Kill some space bees";
                    AwardmentName = "Space Bee Death";
                    break;
            }
        }

        /// <summary>
        /// Draws one row with an already-begun SpriteBatch: the icon at (X, Y+15), the title at
        /// (X+40, Y+5) as "number - name", and the description 25 pixels lower, indented by four
        /// spaces. For example, number 3 with ThreeBombs gives "3 - Pack rat".
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int number)
        {
            // draw the awardment icon, its number and name, and its description
            if (this.Complete)
            {
                // Convert.ToInt32 rounds the float position to the nearest integer and sends
                // halves to the even neighbour, so 10.5 becomes 10 and 11.5 becomes 12.
                spriteBatch.Draw(awardmentSmallIconOn, new Rectangle(Convert.ToInt32(this.Position.X), Convert.ToInt32(this.Position.Y + 15), awardmentSmallIconOn.Width, awardmentSmallIconOn.Height), Color.White);
                // Completed titles are red and descriptions white; both go through the shadowed
                // text helper.
                Utilities.DrawFontWithShadow(awardmentListText, number.ToString() + " - " + this.AwardmentName, new Vector2(this.Position.X + 40, this.Position.Y + 5), Color.Red, spriteBatch);
                Utilities.DrawFontWithShadow(awardmentListText, "    " + this.Description, new Vector2(this.Position.X + 40, this.Position.Y + 30), Color.White, spriteBatch);
            }
            else
            {
                // Uses the same layout as the completed branch but swaps in the off icon and the
                // dim colour for both text lines.
                spriteBatch.Draw(awardmentSmallIconOff, new Rectangle(Convert.ToInt32(this.Position.X), Convert.ToInt32(this.Position.Y + 15), awardmentSmallIconOn.Width, awardmentSmallIconOn.Height), Color.White);
                Utilities.DrawFontWithShadow(awardmentListText, number.ToString() + " - " + this.AwardmentName, new Vector2(this.Position.X + 40, this.Position.Y + 5), inactiveColor, spriteBatch);
                Utilities.DrawFontWithShadow(awardmentListText, "    " + this.Description, new Vector2(this.Position.X + 40, this.Position.Y + 30), inactiveColor, spriteBatch);
            }
        }
    }
}
