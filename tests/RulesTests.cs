/*
 * Checks two rules directly on game classes, with no console session: the uncompressed render
 * format picked for a texture, and the badge for a score against its maximum. The assembly
 * attribute makes xUnit run the test classes of this assembly one at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules of the game's code that need no scene.
/// </summary>
public class RulesTests
{
    [Fact]
    public void TextureFormatsMapToRenderTargets()
    {
        // DXT5 maps to ARGB32 and BC4 to R8. A RenderTexture keeps its own format, and EAC_R is
        // expected to throw NotSupportedException.
        Assert.Equal(RenderTextureFormat.ARGB32, TextureFormatUtilities.GetUncompressedRenderTextureFormat(new Texture2D(1, 1, TextureFormat.DXT5, false)));
        Assert.Equal(RenderTextureFormat.R8, TextureFormatUtilities.GetUncompressedRenderTextureFormat(new Texture2D(1, 1, TextureFormat.BC4, false)));
        Assert.Equal(RenderTextureFormat.RHalf, TextureFormatUtilities.GetUncompressedRenderTextureFormat(new RenderTexture(1, 1, 0, RenderTextureFormat.RHalf)));
        Assert.Throws<NotSupportedException>(() => TextureFormatUtilities.GetUncompressedRenderTextureFormat(new Texture2D(1, 1, TextureFormat.EAC_R, false)));
    }

    [Fact]
    public void BadgeThresholdsFollowThirdsOfTheMaximum()
    {
        Engine.Reset();
        FeedbacksController feedbacks = new GameObject("feedbacks").AddComponent<FeedbacksController>();
        // The thresholds sit at thirds of 9: 9 gives expert, 6 seasoned, 3 informed, and 2.9, just
        // under a third, gives encouraging.
        Assert.Equal(Badges.expert, feedbacks.GetBadgeFromScore(9, 9));
        Assert.Equal(Badges.seasoned, feedbacks.GetBadgeFromScore(6, 9));
        Assert.Equal(Badges.informed, feedbacks.GetBadgeFromScore(3, 9));
        Assert.Equal(Badges.encouraging, feedbacks.GetBadgeFromScore(2.9f, 9));
    }
}
