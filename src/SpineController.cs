using Spine.Unity;
using UnityEngine;

/// <summary>
/// Drives a character's skeleton: where its weapon leaves the hand and its idle interactions.
/// </summary>
public class SpineController : MonoBehaviour
{
    public Transform WeaponOrigin;
    public SkeletonAnimation Skeleton;
    public bool IsHeadDetached;
    public bool SoundMuted;

    public void RandomInteraction(bool loop)
    {
        Skeleton.AnimationState.SetAnimation(0, "interaction_" + Random.Range(1, 4), loop);
    }
}
