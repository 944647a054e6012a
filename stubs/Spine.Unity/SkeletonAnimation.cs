// Stand-in for the Spine runtime's SkeletonAnimation (a renderer): it only records the animation set.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class AnimationState
    {
        public string Current;

        public void SetAnimation(int trackIndex, string animationName, bool loop) => Current = animationName;
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState AnimationState = new AnimationState();

        public void Initialize(bool overwrite)
        {
        }

        public void ClearState() => AnimationState.Current = null;
    }

    public class SpineAnimationAttribute : Attribute
    {
        public string dataField { get; set; }
    }
}
