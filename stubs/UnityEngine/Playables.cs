// Stand-in for the Unity engine: a PlayableDirector plays no timeline; it keeps its state and logs.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }
        public double time;
        public double duration;

        public void Play() { state = PlayState.Playing; time = 0; Debug.Log("[timeline] " + name + " plays"); }
        public void Stop() { state = PlayState.Paused; time = 0; Debug.Log("[timeline] " + name + " stops"); }

        internal override void EngineUpdate()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (duration > 0 && time >= duration) Stop();
        }
    }
}
