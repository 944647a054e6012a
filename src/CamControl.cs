/*
 * SetTarget moves the camera over a character, copying its x and y and keeping the camera's own z.
 */
using UnityEngine;

public class CamControl : MonoBehaviour
{
    public void SetTarget(Character target)
    {
        var position = target.transform.position;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }
}
