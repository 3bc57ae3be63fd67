/*
 * Picks an uncompressed RenderTextureFormat for a texture: a RenderTexture reports its own format,
 * a Texture2D's format is translated by a fixed table, and any other texture type gets
 * RenderTextureFormat.Default.
 */
using System;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    using UnityEngine.Rendering;

    public static class TextureFormatUtilities
    {
        /// <summary>
        /// A null texture fails both type checks and so returns Default rather than throwing.
        /// </summary>
        public static RenderTextureFormat GetUncompressedRenderTextureFormat(Texture texture)
        {
            // Render textures are already uncompressed, so their format is returned unchanged.
            if (texture is RenderTexture)
                return ((RenderTexture)texture).format;

            if (texture is Texture2D)
            {
                var actual = ((Texture2D)texture).format;
                switch (actual)
                {
                    // Alpha8 is widened to four 8-bit channels; the single alpha channel gets no
                    // format of its own here.
                    case TextureFormat.Alpha8: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ARGB4444: return RenderTextureFormat.ARGB4444;
                    // RGB24, RGBA32, BGRA32 and ARGB32 all land on ARGB32, so channel order and a
                    // missing alpha are not preserved in the format.
                    case TextureFormat.RGB24: return RenderTextureFormat.ARGB32;
                    case TextureFormat.RGBA32: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ARGB32: return RenderTextureFormat.ARGB32;
                    case TextureFormat.RGB565: return RenderTextureFormat.RGB565;
                    // The 16-bit single-channel R16 maps to RHalf, a 16-bit floating-point single
                    // channel.
                    case TextureFormat.R16: return RenderTextureFormat.RHalf;
                    // 8-bit-per-channel block-compressed formats, here and in the DXT, BC7,
                    // crunched, PVRTC, ETC, ATC and ASTC cases below, decode to plain ARGB32.
                    case TextureFormat.DXT1: return RenderTextureFormat.ARGB32;
                    case TextureFormat.DXT5: return RenderTextureFormat.ARGB32;
                    case TextureFormat.RGBA4444: return RenderTextureFormat.ARGB4444;
                    case TextureFormat.BGRA32: return RenderTextureFormat.ARGB32;
                    // Half and float formats keep their precision; one- and two-channel ones stay
                    // narrow, while four-channel ones become the ARGB variant of the same
                    // precision.
                    case TextureFormat.RHalf: return RenderTextureFormat.RHalf;
                    case TextureFormat.RGHalf: return RenderTextureFormat.RGHalf;
                    case TextureFormat.RGBAHalf: return RenderTextureFormat.ARGBHalf;
                    case TextureFormat.RFloat: return RenderTextureFormat.RFloat;
                    case TextureFormat.RGFloat: return RenderTextureFormat.RGFloat;
                    case TextureFormat.RGBAFloat: return RenderTextureFormat.ARGBFloat;
                    // The shared-exponent HDR format goes to ARGBHalf so values above 1 keep their
                    // range.
                    case TextureFormat.RGB9e5Float: return RenderTextureFormat.ARGBHalf;
                    // BC4 holds one channel and maps to R8; BC5 holds two and maps to RGHalf; BC6H
                    // is HDR and maps to ARGBHalf.
                    case TextureFormat.BC4: return RenderTextureFormat.R8;
                    case TextureFormat.BC5: return RenderTextureFormat.RGHalf;
                    case TextureFormat.BC6H: return RenderTextureFormat.ARGBHalf;
                    case TextureFormat.BC7: return RenderTextureFormat.ARGB32;
                    case TextureFormat.DXT1Crunched: return RenderTextureFormat.ARGB32;
                    case TextureFormat.DXT5Crunched: return RenderTextureFormat.ARGB32;
                    case TextureFormat.PVRTC_RGB2: return RenderTextureFormat.ARGB32;
                    case TextureFormat.PVRTC_RGBA2: return RenderTextureFormat.ARGB32;
                    case TextureFormat.PVRTC_RGB4: return RenderTextureFormat.ARGB32;
                    case TextureFormat.PVRTC_RGBA4: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ETC_RGB4: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ATC_RGB4: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ATC_RGBA8: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ETC2_RGB: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ETC2_RGBA1: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ETC2_RGBA8: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGB_4x4: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGB_5x5: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGB_6x6: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGB_8x8: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGB_10x10: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGB_12x12: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGBA_4x4: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGBA_5x5: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGBA_6x6: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGBA_8x8: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGBA_10x10: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ASTC_RGBA_12x12: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ETC_RGB4_3DS: return RenderTextureFormat.ARGB32;
                    case TextureFormat.ETC_RGBA8_3DS: return RenderTextureFormat.ARGB32;
                    default:
                        // Any Texture2D format not listed above, compressed or not, throws here,
                        // so supporting one more format means adding a case.
                        throw new NotSupportedException("Texture format not supported");
                }
            }

            return RenderTextureFormat.Default;
        }
    }
}
