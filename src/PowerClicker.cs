/*
 * Each frame, reads aim power from the AimController on the same object and keeps its latest 5%
 * step in lastValue.
 */
using UnityEngine;

public class PowerClicker : MonoBehaviour
{

    private AimController _aimController;
    private int lastValue = -1;
    private void Start()
    {
        _aimController = GetComponent<AimController>(); 
    }

    // Update is called once per frame
    void Update()
    {
        // Steps are only computed while the aim is pulled past MinPower.
        if (_aimController.AimPosition.magnitude > _aimController.MinPower)
        {
            // Power is clamped to 0..1 of MaxPower and rounded up to a step from 0 to 20:
            // magnitude 3.1 with MaxPower 10 gives 31 / 5 = 6.2, so the step is 7.
            int value = Mathf.CeilToInt((Mathf.Clamp01(_aimController.AimPosition.magnitude / _aimController.MaxPower) * 100f) / 5f);
            if (lastValue != value)
            {
                lastValue = value;
            }
        }
    }
}
