// Stand-in for UnityEngine.U2D (Unity engine): SpriteAtlas, an art asset whose sprites are blank placeholders named as asked.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return new Sprite { name = name };
        }
    }
}
