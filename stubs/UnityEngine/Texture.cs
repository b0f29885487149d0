// Stand-in for the Unity engine's Texture, Texture2D, ImageConversion, Sprite and Font: no pixels are decoded or
// drawn; a texture keeps its size and the PNG bytes it was loaded from.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w;
        internal int h;

        public int width
        {
            get { return w; }
        }

        public int height
        {
            get { return h; }
        }
    }

    public class Texture2D : Texture
    {
        internal byte[] png;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        public void Apply()
        {
        }
    }

    public static class ImageConversion
    {
        // Reads the size from the PNG header (IHDR) and keeps the bytes; false if they are not a PNG.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            tex.w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            tex.h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            tex.png = data;
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            return tex.png ?? new byte[0];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Font : Object
    {
    }
}
