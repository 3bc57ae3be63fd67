// Stand-in for the Unity engine: texture formats, shader ids and the post-processing package parts
// that src/ lacks (the volume, its profile and the grain setting). Written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, R16 = 9, DXT1, DXT5 = 12, RGBA4444, BGRA32,
        RHalf, RGHalf, RGBAHalf, RFloat, RGFloat, RGBAFloat, YUY2, RGB9e5Float, BC6H = 24, BC7, BC4, BC5,
        DXT1Crunched, DXT5Crunched, PVRTC_RGB2, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4, ATC_RGB4,
        ATC_RGBA8, EAC_R = 41, ETC2_RGB = 45, ETC2_RGBA1, ETC2_RGBA8, ASTC_RGB_4x4, ASTC_RGB_5x5, ASTC_RGB_6x6,
        ASTC_RGB_8x8, ASTC_RGB_10x10, ASTC_RGB_12x12, ASTC_RGBA_4x4, ASTC_RGBA_5x5, ASTC_RGBA_6x6,
        ASTC_RGBA_8x8, ASTC_RGBA_10x10, ASTC_RGBA_12x12, ETC_RGB4_3DS, ETC_RGBA8_3DS
    }

    public enum RenderTextureFormat
    {
        ARGB32, Depth, ARGBHalf, Shadowmap, RGB565, ARGB4444, ARGB1555, Default, ARGBFloat = 11, RGFloat,
        RGHalf, RFloat, RHalf, R8
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessRenderContext { }

    public class BoolParameter
    {
        public bool value;
        public bool overrideState;
        public void Override(bool x) { overrideState = true; value = x; }
    }

    public class PostProcessEffectSettings
    {
        public BoolParameter enabled = new BoolParameter();
    }

    public sealed class Grain : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : Object
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.Find(s => s is T) as T;
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : Behaviour
    {
        /// <summary>
        /// A plain field, so reading it returns the assigned profile itself. Unity's
        /// PostProcessVolume.profile instead creates and hands out an instance copy of
        /// sharedProfile on first read.
        /// </summary>
        public PostProcessProfile profile;
    }
}
