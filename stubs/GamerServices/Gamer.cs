// Stand-in for XNA's signed-in profiles: nobody is signed in at start, and Guide.ShowSignIn
// signs in one local, non-guest profile for PlayerIndex.One.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        // Nothing signs out here, so SignedOut is never raised.
#pragma warning disable 0067
        public static event EventHandler<SignedOutEventArgs> SignedOut;
#pragma warning restore 0067

        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; }
        public bool IsGuest { get { return false; } }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        internal static void SignIn(PlayerIndex playerIndex)
        {
            SignedInGamer gamer = new SignedInGamer(playerIndex);
            SignedInGamers[playerIndex] = gamer;
            SignedIn?.Invoke(null, new SignedInEventArgs(gamer));
        }
    }

    public class GamerPrivileges
    {
        /// <summary>
        /// Purchases are always allowed here, for every profile. In XNA the value follows the
        /// signed-in profile's privileges.
        /// </summary>
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }
}
