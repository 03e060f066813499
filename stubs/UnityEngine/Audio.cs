// Stand-in for UnityEngine.AudioClip (the Unity engine is not available here): a blank sound asset.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
