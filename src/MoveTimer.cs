/*
 * Shows the rounded-up move countdown during PlayerA's turn and pulses it larger and red at three
 * seconds or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveTimer : MonoBehaviour
{
    public float ScaleValue;
    private Text _text;
    private float _alarm;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    void FixedUpdate()
    {
        if (BattleManager.Instantiated && BattleManager.Instance.MoveTimerEnabled && BattleManager.Instance.CurrentPlayer==BattleManager.Instance.PlayerA)
        {
            int value = Mathf.CeilToInt(BattleManager.Instance.CurrentMoveTimer);
            // Waiting for the last pulse to end gives one pulse per second at 3 or below.
            if(value <= 3 && _alarm<=0)
            {
                _alarm = 1.0f;              
            }
            _text.text = value.ToString();
        }
        else
        {
            _text.text = string.Empty;
        }
    }
    void Update()
    {
        if (_alarm > 0)
        {
            // With ScaleValue 0.5, an _alarm of 1 gives scale 1.5, easing to 1.
            _text.rectTransform.localScale = ScaleValue * _alarm * Vector3.one + Vector3.one;
            _text.color = Color.Lerp(Color.white, Color.red, _alarm);
            // This uses frame time, so a pulse lasts about one second.
            _alarm -= Time.deltaTime;
        }
        else
        {
            _alarm = 0;
        }
    }
}
