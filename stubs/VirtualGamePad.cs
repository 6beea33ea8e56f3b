// Stand-in for Xbox 360 controllers, which these machines do not have: SDL virtual game
// controllers attached inside the game's process, in the SDL library that MonoGame loads, so
// that GamePad.GetState sees them as pads One, Two, ... Tests attach and press them; the
// StartupHook below mirrors the keyboard onto pad One.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public static class VirtualGamePad
    {
        const string Sdl = "SDL2";
        const uint SDL_INIT_GAMECONTROLLER = 0x2000;
        const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
        const short AxisMax = short.MaxValue;

        // SDL's standard game controller buttons, in SDL's order (A = 0 ... DPadRight = 14).
        static readonly Buttons[] buttonOrder =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        static readonly List<IntPtr> pads = new List<IntPtr>();

        static VirtualGamePad()
        {
            NativeLibrary.SetDllImportResolver(typeof(VirtualGamePad).Assembly,
                (name, assembly, path) => name == Sdl ? LoadSdl() : IntPtr.Zero);
        }

        static IntPtr LoadSdl()
        {
            string file = "libSDL2-2.0.so.0";
            string bundled = Path.Combine(AppContext.BaseDirectory, "runtimes",
                "linux-" + RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant(), "native", file);
            return NativeLibrary.Load(File.Exists(bundled) ? bundled : file);
        }

        [DllImport(Sdl)] static extern uint SDL_WasInit(uint flags);
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_PushEvent(byte[] sdlEvent);

        /// <summary>True once MonoGame has started SDL's game controller subsystem.</summary>
        public static bool Ready
        {
            get { return SDL_WasInit(SDL_INIT_GAMECONTROLLER) != 0; }
        }

        /// <summary>
        /// Attaches count pads (1 to 4) to the running game. SDL drops its virtual pads when it
        /// quits, so each game attaches its own.
        /// </summary>
        public static void Attach(int count)
        {
            pads.Clear();
            for (int i = 0; i < count; i++)
            {
                int index = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, buttonOrder.Length, 0);
                pads.Add(SDL_JoystickOpen(index));
            }
        }

        /// <summary>Presses or releases a button or a trigger of a pad (0 is pad One).</summary>
        public static void SetButton(int pad, Buttons button, bool pressed)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
                SDL_JoystickSetVirtualAxis(pads[pad], button == Buttons.LeftTrigger ? 4 : 5, pressed ? AxisMax : (short)0);
            else
                SDL_JoystickSetVirtualButton(pads[pad], Array.IndexOf(buttonOrder, button), (byte)(pressed ? 1 : 0));
        }

        /// <summary>Moves a stick of a pad; each value runs from -1 to 1, Y up as in XNA.</summary>
        public static void SetStick(int pad, bool left, Vector2 value)
        {
            SDL_JoystickSetVirtualAxis(pads[pad], left ? 0 : 2, (short)(value.X * AxisMax));
            SDL_JoystickSetVirtualAxis(pads[pad], left ? 1 : 3, (short)(-value.Y * AxisMax));
        }

        /// <summary>Pushes a key event (an SDL key code) onto SDL's event queue.</summary>
        public static void PushKey(int keyCode, bool down)
        {
            byte[] sdlEvent = new byte[56];
            BitConverter.TryWriteBytes(new Span<byte>(sdlEvent, 0, 4), down ? 0x300 : 0x301);
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.TryWriteBytes(new Span<byte>(sdlEvent, 20, 4), keyCode);
            SDL_PushEvent(sdlEvent);
        }

        // Keyboard scan codes mirrored onto pad One, with the button each one presses.
        static readonly int[] mirroredKeys = { 82, 81, 80, 79, 44, 42, 27, 28, 40, 41, 20, 8, 29, 6 };
        static readonly Buttons[] mirroredButtons =
        {
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight, Buttons.A, Buttons.B,
            Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.LeftTrigger, Buttons.RightTrigger
        };

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int EventFilter(IntPtr userdata, IntPtr sdlEvent);

        [DllImport(Sdl)] static extern void SDL_AddEventWatch(EventFilter filter, IntPtr userdata);

        // Kept here so that the collector leaves it alone while SDL calls it.
        static readonly EventFilter mirrorKey = MirrorKey;

        /// <summary>
        /// Attaches pad One and copies the mirrored keys onto it from an SDL event watch. SDL calls
        /// the watch while it pumps the key events, before it updates the pads in that same pump,
        /// so a key reaches the pad in the frame in which the game's keyboard state sees it.
        /// </summary>
        internal static void MirrorKeyboard()
        {
            while (!Ready)
                Thread.Sleep(10);
            Attach(1);
            SDL_AddEventWatch(mirrorKey, IntPtr.Zero);
        }

        static int MirrorKey(IntPtr userdata, IntPtr sdlEvent)
        {
            // SDL_KEYDOWN (0x300) and SDL_KEYUP (0x301) carry the scan code at byte 16.
            int type = Marshal.ReadInt32(sdlEvent);
            int key = Array.IndexOf(mirroredKeys, Marshal.ReadInt32(sdlEvent, 16));
            if ((type == 0x300 || type == 0x301) && key >= 0)
                SetButton(0, mirroredButtons[key], type == 0x300);
            return 1;
        }
    }
}

/// <summary>
/// Loaded through DOTNET_STARTUP_HOOKS: attaches pad One once the game has started SDL and
/// mirrors the keyboard onto it (arrows: D-pad, Space: A, Backspace: B, X: X, Y: Y, Enter: Start,
/// Escape: Back, Q and E: LB and RB, Z and C: LT and RT).
/// </summary>
internal class StartupHook
{
    public static void Initialize()
    {
        new Thread(Stubs.VirtualGamePad.MirrorKeyboard) { IsBackground = true }.Start();
    }
}
