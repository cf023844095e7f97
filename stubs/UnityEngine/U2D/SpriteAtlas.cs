// Stand-in for UnityEngine.U2D (Unity engine): SpriteAtlas, an art asset whose sprites are blank placeholders named as asked.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public int spriteCount { get { return 0; } }
        public bool isVariant { get { return false; } }
        public string tag { get { return name; } }

        public Sprite GetSprite(string name)
        {
            var sprite = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
        public bool CanBindTo(Sprite sprite) { return sprite != null; }
    }
}
