// Stand-in for the Unity engine: a PlayableDirector plays no timeline; it logs when it plays and stops.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public void Play() { Debug.Log("[timeline] " + name + " plays"); }
        public void Stop() { Debug.Log("[timeline] " + name + " stops"); }
    }
}
