/*
 * Defines what an ambient occlusion technique must provide: the camera depth flags it needs, a
 * support check for a context, three render steps and Release.
 */
using UnityEngine.Assertions;

namespace UnityEngine.Rendering.PostProcessing
{
    public interface IAmbientOcclusionMethod
    {
        DepthTextureMode GetCameraFlags();
        bool IsSupported(PostProcessRenderContext context);
        void RenderAfterOpaque(PostProcessRenderContext context);
        void RenderAmbientOnly(PostProcessRenderContext context);
        void CompositeAmbientOnly(PostProcessRenderContext context);
        void Release();
    }
}
