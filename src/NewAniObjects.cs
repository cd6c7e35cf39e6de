using UnityEngine;

/// <summary>
/// Marks the root of an episode's animation prefab on the world map. The animated objects under
/// it each get their own NewAnimator from NewEpisode.
/// </summary>
public class NewAniObjects : MonoBehaviour
{
}
