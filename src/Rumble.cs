/*
 * Drives controller vibration for one player. Each Rumble_ method starts both motors at a fixed
 * strength and sets a countdown. Update, called every frame, subtracts Program.ElapsedTime until
 * the countdown runs out and then stops the motors. Update also zeroes the vibration whenever the
 * rumble option is off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace HyperShip
{
    public class Rumble
    {
        float rumbleTimer;
        bool enableRumble;

        public float RumbleTimer;

        public Rumble()
        {
            
        }

        public void StopRumble(PlayerIndex playerIndex)
        {
            rumbleTimer = 0.0f;
            GamePad.SetVibration(playerIndex, 0.0f, 0.0f);
        }

        public void Update(PlayerIndex playerIndex, bool rumbleOptionEnabled)
        {
            // A pulse runs while the timer is above zero, and the first call that finds it at or
            // below zero stops it. For example, a 0.25 pulse with 0.1 elapsed per call is
            // decremented three times (0.15, 0.05, -0.05) and stops on the fourth call.
            if (enableRumble && rumbleOptionEnabled)
            {
                if (rumbleTimer > 0.0f)
                {
                    rumbleTimer -= Program.ElapsedTime;
                }
                else
                {
                    enableRumble = false;
                    rumbleTimer = 0.0f;
                    GamePad.SetVibration(playerIndex, 0.0f, 0.0f);
                }
            }
            else
            {
                rumbleTimer = 0.0f;
                GamePad.SetVibration(playerIndex, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// A null index changes nothing, so any pulse already running carries on with its own timer
        /// and strength.
        /// </summary>
        public void Rumble_Killed(PlayerIndex? playerIndex)
        {
            if (playerIndex != null)
            {
                rumbleTimer = 1.0f;
                enableRumble = true;
                GamePad.SetVibration((PlayerIndex)playerIndex, 1.0f, 1.0f);
            }
        }

        public void Rumble_FireShot(PlayerIndex? playerIndex)
        {
            if (playerIndex != null)
            {
                rumbleTimer = 0.25f;
                enableRumble = true;
                GamePad.SetVibration((PlayerIndex)playerIndex, 0.25f, 0.25f);
            }
        }

        public void Rumble_Item(PlayerIndex? playerIndex)
        {
            if (playerIndex != null)
            {
                rumbleTimer = 0.25f;
                enableRumble = true;
                GamePad.SetVibration((PlayerIndex)playerIndex, 0.5f, 0.5f);
            }
        }
    }
}
