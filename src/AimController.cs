/*
 * Turns a one-finger drag into a shot for the current character, slingshot style. A touch that
 * begins outside the UI records a start point, and each later frame maps the drag length to a
 * power between MinPower and MaxPower, then draws the trajectory, power meter and angle text.
 * Releasing after a drag longer than MinDistance fires. A separate best-shot search steps the
 * launch angle down from 85° one degree per call and simulates arcs with TestShot, which reports
 * through the shared _aimPoints and _lastCollider fields. The result drives the tutorial guide
 * line and automatic firing during a fatality. SetAttacker must run first to set CurrentCharacter
 * and AbleToAttack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable 0649

public class AimController : MonoBehaviour
{
    /// <summary>
    /// Base offset of the aim panel from the character; PositionPowerMeter multiplies it by
    /// √(orthographicSize/2), so the panel moves further out as the camera zooms out.
    /// </summary>
    public float PowerMeterDistance = 100f;

    public GameObject Projectile;
    public GameObject MoveCircle;
    public Character CurrentCharacter;

    public float ForceMult = 5f;
    public bool ShowPowerMeter = true;
    public float MaxPower = 2f;
    public float MinPower = .2f;
    public float MaxDistance = 2f;
    public float MinDistance = .2f;
    public bool BestShotEnabled = true;
    public bool ShowTrajectory = true;
    public RectTransform AimPanel;
    public Text PowerText;
    public Text AngleText;

    public bool AbleToAttack;
    public bool SettingAngle;

    public Vector3 StartPosition;
    public Vector3 AimPosition;
    /// <summary>
    /// Drag vector from the current touch back to StartPosition, in ConvertPosition units; its
    /// length both sets power and decides on release whether the drag counts as a shot.
    /// </summary>
    private Vector3 _touch_distance;

    private Vector3 _best_shot;
    public Vector3 BestShot { get { return _best_shot; } }

    private Trajectory _trajectory;

    private bool _tutorialTrajectoryReady;

    private float _tutorialPower;
    public float TutorialPower
    { get { return _tutorialPower; } }
    private float _tutorialAngle;
    public float TutorialAngle
    { get { return _tutorialAngle; } }
    public Trajectory TutorialTrajectory;

    public static event Action<Character> OnFire = (a) => { };

    private float _angle;
    /// <summary>
    /// Elevation above the horizontal, folded into 0–90 by SetConvertedAngle and shown in
    /// AngleText.
    /// </summary>
    public float ConvertedAngle;
    private float _power;

    private bool _going_to_hit;
    private List<Vector3> _aimPoints;
    private Collider2D _lastCollider;

    private Camera _camera;

    private bool touch_started;
    private bool touch_ended;
    private Vector3 touch_position;

    void Start()
    {
        _camera = Camera.main;
        _trajectory = GetComponent<Trajectory>();
    }

    /// <summary>
    /// Scales pixels so the longer screen side spans 8 units. On 1920×1080 a touch at x=960 becomes
    /// 4, so the default MaxDistance of 2 equals a quarter of the long side.
    /// </summary>
    private Vector3 ConvertPosition(Vector3 pos)
    {
        float max = Screen.width > Screen.height ? Screen.width : Screen.height;
        float r = 8f;
        return new Vector3(r * pos.x / max, r * pos.y / max, pos.z);
    }

    /// <summary>
    /// Constant-acceleration position after t seconds with launch velocity target and Physics2D
    /// gravity. With velocity (2,10), t=1 and gravity −9.81, the result is start + (2, 5.095).
    /// </summary>
    private Vector3 get_arc_pos(float t, Vector3 start_pos, Vector3 target)
    {
        float xOffset = start_pos.x + target.x * t;
        float yOffset = start_pos.y + target.y * t + 0.5f * Physics2D.gravity.y * t * t;
        return new Vector3(xOffset, yOffset, start_pos.z);
    }

    /// <summary>
    /// Samples the arc every 0.01 s for up to 5 s, stopping at the first overlap. The aim is
    /// clamped to MaxPower and then multiplied by ForceMult, so FindBestShot's vector of length
    /// ForceMult·MaxPower tests exactly full power. _lastCollider is left as the hit collider, or
    /// null after a timeout. The return value is the last sampled point.
    /// </summary>
    private Vector3 TestShot(Vector3 position, Vector3 aimposition)
    {
        float max_time = 5f;
        float delta_time = 0.01f;

        Vector3 lastPosition = Vector3.zero;

        Vector3 AimPos = ForceMult * Vector3.ClampMagnitude(aimposition, MaxPower);

        float time = 0.0f;

        bool is_collided = false;

        _aimPoints = new List<Vector3>();

        while (time < max_time && !is_collided)
        {
            lastPosition = get_arc_pos(time, position, AimPos);
            _aimPoints.Add(lastPosition);

            // Only Level and Characters layers are tested; the attacker sits on the
            // CurrentCharacter layer (see SetAttacker), so the arc does not stop on the shooter.
            _lastCollider = Physics2D.OverlapCircle(lastPosition, 0.1f, 1 << LayerMask.NameToLayer("Level") | 1 << LayerMask.NameToLayer("Characters"));

            if (_lastCollider != null)
            {
                break;
            }

            time += delta_time;
        }

        return lastPosition;
    }

    private void FixedUpdate()
    {

        // Without a guide object there is nothing to show, so the search does not run either.
        if (TutorialTrajectory == null)
            return;

        bool show_tutorial_trajectory = Singleton<BattleConfiguration>.InstanceCreated
                                        && Singleton<BattleConfiguration>.Instance.IsTutorial
                                        && this.ShowTrajectory;

        if (BattleManager.Instance != null)
        {
            // The guide is shown only on PlayerA's turn, not on the opponent's.
            show_tutorial_trajectory = show_tutorial_trajectory && (BattleManager.Instance.CurrentPlayer == BattleManager.Instance.PlayerA);
        }
    

        if ( show_tutorial_trajectory )
        {
            // Each physics step advances the search by one angle until _tutorialTrajectoryReady,
            // so the guide appears after up to about 85 steps.
            this.FindBestShot();
            TutorialTrajectory.gameObject.SetActive(_tutorialTrajectoryReady);
        }
        else
        {
            TutorialTrajectory.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the search at 85° from vertical (nearly horizontal toward +x). A zero _best_shot is
    /// what FireBestShot reads as "nothing found yet".
    /// </summary>
    public void FindBestShotInit()
    {
        _tutorialAngle = 85f;
        _tutorialTrajectoryReady = false;
        _best_shot = Vector3.zero;
    }


    /// <summary>
    /// Tests one angle per call. The angle is measured from straight up, with x = sin and y = cos,
    /// so 0° points up and 90° points along +x. A shot counts only if its first contact is a
    /// Characters collider whose parent is named "head", or "body" once the target's head is
    /// detached. A success stores the velocity and sets the power to 1 (full). Otherwise the angle
    /// drops by 1° for the next call.
    /// </summary>
    public void FindBestShot()
    {
        if (_tutorialTrajectoryReady || CurrentCharacter == null)
            return;
        
        
        float angleDelta = 1f;
        float powerDelta = 0.2f;
        var power = this.MinPower;
        while (power < this.MaxPower)
        {
            var direction = new Vector3(Mathf.Sin(Mathf.Deg2Rad * _tutorialAngle), Mathf.Cos(Mathf.Deg2Rad * _tutorialAngle), 0);
            direction = ForceMult * MaxPower * direction.normalized;

            var position = CurrentCharacter.SpineController.WeaponOrigin.position;
            TestShot(position, direction);

            if (_lastCollider != null)
            {
                if (_lastCollider.gameObject.layer == LayerMask.NameToLayer("Characters"))
                {
                    String aim_name = _lastCollider.transform.root.GetComponentInChildren<SpineController>().IsHeadDetached ? "body" : "head";

                    if (_lastCollider.transform.parent.gameObject.name == aim_name)
                    {
                        _best_shot = direction;
                        _tutorialPower = direction.magnitude / (ForceMult * MaxPower);
                        _tutorialTrajectoryReady = true;
                        return;
                    }
                }
            }

            power += powerDelta;
        }

        _tutorialAngle -= angleDelta;
    }

    /// <summary>
    /// Copies MoveTimeOffset so the guide line animates in step with the player's own trajectory.
    /// </summary>
    private void ShowBestShot()
    {
        TutorialTrajectory.SetValues(CurrentCharacter.SpineController.WeaponOrigin.position, _best_shot);
        TutorialTrajectory.MoveTimeOffset = _trajectory.MoveTimeOffset;
    }

    private void HideBestShot()
    {
        TutorialTrajectory.Clear();
    }

    public void Clear()
    {
        CurrentCharacter.SetAim(false, -999f);
        TutorialTrajectory.Clear();
        _trajectory.Clear();
    }

    /// <summary>
    /// Draws the last simulated arc in the editor, shifted 1 unit toward the camera so it stays in
    /// front of sprites.
    /// </summary>
    void OnDrawGizmos()
    {
        if (_aimPoints != null)
        {
            Gizmos.color = Color.yellow;
            for (int i = 0; i < _aimPoints.Count - 1; i++)
            {
                Gizmos.DrawLine(_aimPoints[i] + new Vector3(0, 0, -1), _aimPoints[i + 1] + new Vector3(0, 0, -1));
            }
        }
    }

    /// <summary>
    /// Hides the panel every frame; PositionPowerMeter turns it back on later in the same Update,
    /// so it shows only while a valid drag is in progress.
    /// </summary>
    private void UpdateAimPanel()
    {
        if (AimPanel != null)
        {
            AimPanel.gameObject.SetActive(false);
        }
    }

    private void CheckBestShot()
    {
        if (!BestShotEnabled)
            return;

        if (CurrentCharacter != null && !CurrentCharacter.IsBot && Singleton<BattleConfiguration>.InstanceCreated && Singleton<BattleConfiguration>.Instance.IsTutorial)
        {
            ShowBestShot();
        }
        else
        {
            HideBestShot();
        }
    }

    /// <summary>
    /// Reads only the first touch; the start and end flags are overwritten on each call, so each
    /// holds for one frame only.
    /// </summary>
    private bool GetTouch()
    {
        if (Input.touchCount == 0)
            return false;

        Touch touch = Input.GetTouch(0);

        touch_started = (touch.phase == TouchPhase.Began);

        touch_ended = (touch.phase == TouchPhase.Ended);

        touch_position = touch.position;

        return true;
    }

    private void CheckTouchStarted()
    {
        // A touch that begins over a UI element never starts aiming, so UI buttons can be pressed
        // without firing.
        if (touch_started && !EventSystem.current.IsPointerOverGameObject())
        {
            StartPosition = ConvertPosition(touch_position);
            SettingAngle = true;
            CurrentCharacter.SetAim(true, -999f);
        }
    }

    private void CheckTouchEnded()
    {
        if (touch_ended)
        {

            CurrentCharacter.SetAim(false, -999f);
            // _touch_distance still holds the previous frame's drag here, because Update
            // recomputes it only after this check.
            if (SettingAngle && _touch_distance.magnitude > MinDistance)
            {
                Debug.Log("Fire");
                Fire(); 
            }
            SettingAngle = false;
        }
    }

    void Update()
    {
        UpdateAimPanel();

        if (!AbleToAttack || CurrentCharacter == null)
            return;

        // Keeps this object on the attacker every frame before any aim maths runs.
        transform.position = CurrentCharacter.transform.position;

        CheckBestShot();

        if (!GetTouch())
            return;

        CheckTouchStarted();

        CheckTouchEnded();

        if (AbleToAttack && SettingAngle)
        {
            // Start minus current means that dragging back aims forward, like a slingshot.
            _touch_distance = StartPosition - ConvertPosition(touch_position);

            var clamped = Mathf.Clamp(_touch_distance.magnitude, MinDistance, MaxDistance);
            // With the defaults (0.2–2 for both distance and power), a drag of 1.1 gives
            // (1.1−0.2)/1.8 = 0.5, so power is 1.1. Drags under 0.2 clamp to the minimum.
            // MaxDistance must differ from MinDistance.
            float power = Mathf.Lerp(MinPower, MaxPower, (clamped - MinDistance) / (MaxDistance - MinDistance));

            AimPosition = _touch_distance.normalized * power;

            if (Singleton<BattleConfiguration>.Instance.IsTutorial)
            {
                TestShot(CurrentCharacter.SpineController.WeaponOrigin.position, AimPosition);
                // The line turns green when the predicted arc's first contact is any character.
                _going_to_hit = _lastCollider != null && _lastCollider.gameObject.layer == LayerMask.NameToLayer("Characters");
                _trajectory.Color = _going_to_hit ? Color.green : Color.white;    

            }

            if (_touch_distance.magnitude > MinDistance)
            {
                _trajectory.SetValues(CurrentCharacter.SpineController.WeaponOrigin.position, AimPosition * ForceMult);

                // Atan2(x, y) measures from vertical, positive toward +x; an aim of (1,1) gives
                // 45.
                var angle = Mathf.Rad2Deg * Mathf.Atan2(AimPosition.x, AimPosition.y);

                _angle = angle;
                SetConvertedAngle();
                // Fraction of full power, 0–1; a magnitude of 1.1 with MaxPower 2 gives 0.55,
                // shown as 55%.
                _power = AimPosition.magnitude / MaxPower;

                if (ShowPowerMeter)
                {
                    PositionPowerMeter(angle);
                    PowerText.text = System.String.Format("{0:0}%", 100f * (AimPosition.magnitude) / MaxPower);
                    AngleText.text = System.String.Format("{0:0}\u00B0", ConvertedAngle);

                }
                CurrentCharacter.SetAim(true, angle);
            }
            else
            {
                _trajectory.Clear();
            }
        }
    }

    /// <summary>
    /// Converts the from-vertical angle into elevation. A left-side character aiming at 30 gets 60,
    /// and a right-side one at −30 gets 60. A backward aim such as 120 is folded to 60.
    /// </summary>
    private void SetConvertedAngle()
    {
        if (CurrentCharacter == null)
            return;

        if (CurrentCharacter.IsLeft)
        {
            ConvertedAngle = 90 - _angle;
        }
        else
        {
            ConvertedAngle = _angle + 90;
        }

        if (ConvertedAngle > 90)
        {
            ConvertedAngle = 180 - ConvertedAngle;
        }
    }

    /// <summary>
    /// Maps the character's offset from the camera (raised 1.5 units) onto a fixed 1280×720 canvas.
    /// It then pushes the panel away along (cos(−angle), sin(−angle)) by the scaled
    /// PowerMeterDistance.
    /// </summary>
    private void PositionPowerMeter(float angle)
    {

        var halfCanvasSize = new Vector2(640f, 360f);

        var diff =  CurrentCharacter.SpineController.transform.position - _camera.transform.position + new Vector3(0, 1.5f, 0);

        Vector2 CharacterScreenPosition = new Vector2(
            halfCanvasSize.x * diff.x / (2f * _camera.orthographicSize * _camera.aspect),
            halfCanvasSize.y * diff.y / (2f * _camera.orthographicSize)
                    );

        AimPanel.gameObject.SetActive(true);
        AimPanel.anchoredPosition = CharacterScreenPosition - PowerMeterDistance * Mathf.Sqrt(_camera.orthographicSize / 2) * new Vector2(Mathf.Cos(-Mathf.Deg2Rad * angle), Mathf.Sin(-Mathf.Deg2Rad * angle));
    }

    /// <summary>
    /// Moves the previous attacker back to the Characters layer and the new one onto
    /// CurrentCharacter, so TestShot can hit everyone except the shooter. Bots get AbleToAttack
    /// false, so Update ignores touches, and only human attackers restart the best-shot search.
    /// </summary>
    public void SetAttacker(Character attacker)
    {
        if ( CurrentCharacter != null)
        {
            CurrentCharacter.gameObject.SwitchLayer(LayerMask.NameToLayer("CurrentCharacter"), LayerMask.NameToLayer("Characters"), true);
        }

        CurrentCharacter = attacker;
        transform.position = CurrentCharacter.transform.position;
        AimPosition = Vector3.zero;

        AbleToAttack = !attacker.IsBot;

        CurrentCharacter.gameObject.SwitchLayer(LayerMask.NameToLayer("Characters"), LayerMask.NameToLayer("CurrentCharacter"), true);

        if (!attacker.IsBot)
        {
            FindBestShotInit();
        }

    }


    /// <summary>
    /// Auto-aim applies only to a human attacker during a fatality, and only when the player's aim
    /// settings enable auto-fatality.
    /// </summary>
    public bool IsNeedFireBestShot()
    {
        return !CurrentCharacter.IsBot && BattleManager.Instance != null && BattleManager.Instance.InFatality &&
             Singleton<GameManager>.Instance.MatchConfig.Player.Aim.IsAutoFatality;
    }

    public void Fire()
    {
        _trajectory.Clear();
        SettingAngle = false;
        // Input stays off after a shot until SetAttacker enables it again.
        AbleToAttack = false;
        AimPosition = Vector3.ClampMagnitude(AimPosition, MaxPower);
        if (IsNeedFireBestShot())
        {
            FireBestShot();
        }
        else
            CurrentCharacter.Fire(ForceMult * AimPosition, _power, _angle);

        if (OnFire != null)
        {
            OnFire(CurrentCharacter);
        }
    }



    /// <summary>
    /// Runs the per-frame search synchronously. From a fresh start it tries angles 85 down to 1, at
    /// most 85 calls. An existing non-zero BestShot is reused as is. If nothing hits, the player's
    /// own aim is fired instead.
    /// </summary>
    public void FireBestShot()
    {
        if (BestShot == Vector3.zero)
        {
            FindBestShotInit();
        }

        while (BestShot == Vector3.zero && TutorialAngle > 0)
        {
            FindBestShot();
        }

        if (BestShot == Vector3.zero)
        {
            CurrentCharacter.Fire(ForceMult * AimPosition, _power, _angle);
        }
        else
        {
            var AimAngle = Mathf.Rad2Deg * Mathf.Atan2(BestShot.x, BestShot.y);
            CurrentCharacter.SetAim(true, AimAngle);
            // BestShot is already a velocity (length ForceMult·MaxPower), so it is not multiplied
            // by ForceMult again.
            CurrentCharacter.Fire(BestShot, TutorialPower, AimAngle);

        }
    }
}
