// Stand-in for Unity's Texture2D and Sprite: a texture holds its size and the PNG it was loaded
// from; nothing is drawn, so no pixels are decoded. EncodeToPNG gives that PNG back.
using System;
using System.Buffers.Binary;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { ARGB4444 = 2 }

    public class Texture2D : Texture
    {
        static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        byte[] png;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

        /// <summary>A PNG: the texture takes its size. Other data is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(PngSignature)) return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            png = data;
            return true;
        }

        public byte[] EncodeToPNG() { return png; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }
}
