/*
 * Declares an empty internal class whose only member is a parameterless constructor that does
 * nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace zalveVo
{
    class CodingStandards
    {
        public CodingStandards()
        {
        }
    }
}
