/*
 * Lists four monitor kinds; LightMeter is the default value zero.
 */
namespace UnityEngine.Rendering.PostProcessing
{
    public enum MonitorType
    {
        LightMeter,
        Histogram,
        Waveform,
        Vectorscope
    }
}
