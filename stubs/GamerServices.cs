// Stand-in for Xbox Live's Microsoft.Xna.Framework.GamerServices (sign-in, presence, marketplace),
// which no registry serves. Nobody is signed in, the game stays a trial (unpaid) and the
// marketplace buys nothing. Only a test's own call may set SimulateTrialMode to false.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// XNA's SimulateTrialMode starts false, but this one starts true, so IsTrialMode reports a
    /// trial until a test sets it to false.
    /// </summary>
    public static class Guide
    {
        public static bool SimulateTrialMode = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return false; } }
        public static void ShowMarketplace(PlayerIndex player) { }
    }

    public enum GamerPresenceMode
    {
        None,
        AtMenu,
        SurvivalMode
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return false; } }
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly List<SignedInGamer> gamers = new List<SignedInGamer>();
        public int Count { get { return gamers.Count; } }
        public SignedInGamer this[int index] { get { return gamers[index]; } }
        public SignedInGamer this[PlayerIndex index] { get { return gamers.Find(g => g.PlayerIndex == index); } }
        public IEnumerator<SignedInGamer> GetEnumerator() { return gamers.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive { get { return false; } }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public GamerPresence Presence { get; } = new GamerPresence();
    }

    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// Adds nothing to GameComponent, whereas XNA's component pumps the gamer services on each
        /// Update.
        /// </summary>
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
