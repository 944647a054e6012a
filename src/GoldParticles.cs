/*
 * Plays a one-shot Spine coin animation with a reward sound, either on every increase of the
 * player's gold (through Player.OnGoldChanged while enabled) or, when OnDemand is set, only when
 * PlayEffect is called directly. Start records the main camera's orthographic size and this
 * object's local position, and Update multiplies both position and scale by the current size over
 * that recorded size, so the effect grows and moves with camera zoom.
 */
using System;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoldParticles : MonoBehaviour
{
    public bool FollowCameraSize;

    private Camera _camera;
    private float _initialCameraSize;
    private Vector3 _initialPos;

    public bool OnDemand;

    public SkeletonAnimation Animation;

    [SpineAnimation(dataField = "AchieveCoins")]
    public string TypeAnimation;
    
    // Use this for initialization
    void Start ()
    {
        _camera = Camera.main;
        _initialCameraSize = _camera.orthographicSize;
        _initialPos = transform.localPosition;
    }

    private void OnEnable()
    {
        // OnDemand instances never subscribe, so they play only through PlayEffect or the Test
        // menu entry.
        if (OnDemand)
            return;
        Player.OnGoldChanged += OnGoldUpdated;
    }

    private void OnDisable()
    {
        if (OnDemand)
            return;
        Player.OnGoldChanged -= OnGoldUpdated;
    }

    private void OnGoldUpdated(int value, int difference)
    {
        // Only gains play the effect; a spend or a zero change arrives as difference <= 0 and is
        // ignored.
        if (difference <= 0)
            return;
        
        PlayEffect();
    }

    [ContextMenu("Test")]
    private void Test()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        // The renderer is switched on each time the effect plays; nothing in this file switches it
        // off again.
        GetComponent<MeshRenderer>().enabled = true;
        Animation.AnimationState.SetAnimation(0, TypeAnimation, false);
        Singleton<SoundManager>.Instance.PlayEffect(SoundManager.Effects.RewardGold);
    }

    // Update is called once per frame
    void Update () {
        if (FollowCameraSize)
        {
            // Example: recorded size 5 and current size 10 give factor 2, so a recorded local
            // position (1, 2, 0) becomes (2, 4, 0) and the scale becomes 2; Start must have run
            // first to fill the recorded values.
            transform.localPosition = _initialPos * (_camera.orthographicSize / _initialCameraSize);
            transform.localScale = Vector3.one * (_camera.orthographicSize / _initialCameraSize);
        }
    }
}
