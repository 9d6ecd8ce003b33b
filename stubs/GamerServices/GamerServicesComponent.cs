// Stand-in for XNA's GamerServicesComponent: a plain game component, since there is no
// Gamer Services host to pump here.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
