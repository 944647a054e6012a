/*
 * Draws a dotted ballistic arc from StartPosition, using Target as the initial velocity rather
 * than as an end point. Start pools PointCount inactive point objects; SetValues or UpdatePoints
 * then samples the arc every PointTime seconds under Physics2D gravity and shows one point per
 * sample until a sample overlaps the "Level" layer. Update advances MoveTimeOffset, which shifts
 * the samples along the arc the next time UpdatePoints runs.
 */
using UnityEngine;
using System.Collections.Generic;


public class Trajectory : MonoBehaviour
{

    public Vector3 StartPosition;
    public Vector3 Target;
    public GameObject PointPrefab;
    [SerializeField]
    public int PointCount = 10;
    //a point each 0.05 seconds
    public float PointTime = 0.05f; 
    public List<Vector3> Points;
    public List<GameObject> TrajectoryPoints;
    public List<SpriteRenderer> TrajectorySprites;
    public float TimeOffset;
    public float MoveTimeOffset;

    public float TrajectoryMoveSpeed;

    public Color Color;



    /// <summary>
    /// Start must run before Clear or UpdatePoints, both of which index into this pool.
    /// </summary>
    void Start() {
        TrajectoryPoints = new List<GameObject>();
        TrajectorySprites = new List<SpriteRenderer>();
        Points = new List<Vector3>();

        for (int i = 0; i < PointCount; i++) {
            GameObject go = Instantiate(PointPrefab, Vector3.zero, Quaternion.identity, transform);
            go.SetActive(false);
            TrajectoryPoints.Add(go);
            TrajectorySprites.Add(go.GetComponentInChildren<SpriteRenderer>());
        }

    }

    public void SetValues(Vector3 start, Vector3 target) {
        StartPosition = start;
        Target = target;
        UpdatePoints();
    }
    //sets all points invalid
    public void Clear() {
        Points = new List<Vector3>();
        for (int i = 0; i < PointCount; i++) {
            TrajectoryPoints[i].SetActive(false);
        }
    }
    Vector3 get_arc_pos(float t, Vector3 start_pos, Vector3 target) 
    {
        //x = x0 + vx * t
        //y =  y0 + (target.y - start_pos) * t - 4.9 * t^2
        //target.x = (x - x0) / t
        //target.y = ((y - y0 ) - 4.9 * t^2) / t


        t = t + TimeOffset + MoveTimeOffset;

        // x moves at constant speed target.x and y adds 0.5·g·t²; with both offsets zero, start at
        // the origin, target (2, 5), gravity -9.81 and t 0.1, the point is (0.2, 0.451).
        float x = start_pos.x + target.x * t;
        float y = start_pos.y + target.y * t + 0.5f * Physics2D.gravity.y * (t * t);
        return new Vector3(x,y, start_pos.z);
    }

    public void UpdatePoints()
    {
        Points = new List<Vector3>();

        for (int i = 0; i < PointCount; i++) {
            TrajectoryPoints[i].SetActive(false);
        }


        for (int i = 0; i < PointCount; i++)
        {
            // With both offsets zero and PointTime 0.05, sample 3 lies 0.15 seconds along the arc.
            float time = (i + TimeOffset + MoveTimeOffset) * PointTime;
            Vector3 pos = get_arc_pos(time, StartPosition, Target);

            //check if current point collides
            if (Physics2D.OverlapCircle(pos, 0.05f, 1 << LayerMask.NameToLayer("Level"))) {
                // The first sample touching the level ends the line, even if later samples would
                // be clear.
                break;
            }
            Points.Add(pos);
            // Because the loop stops at the first collision, Points.Count - 1 equals i here, so
            // pool slot and sample index match.
            TrajectoryPoints[Points.Count - 1].transform.position = pos;
            // Dots shrink by 3% per step, so with offsets zero the tenth sample (i = 9) is scaled
            // 0.73; the two-argument Vector3 leaves z at 0.
            TrajectoryPoints[Points.Count - 1].transform.localScale = new Vector3(1 - 0.03f * (i + TimeOffset + MoveTimeOffset), 1 - 0.03f * (i + TimeOffset + MoveTimeOffset));

            TrajectoryPoints[Points.Count - 1].SetActive(true);
            TrajectorySprites[Points.Count - 1].color = Color;
        }
    }

    void Update() {
        MoveTimeOffset += Time.deltaTime * TrajectoryMoveSpeed;
        if (MoveTimeOffset >= PointTime) {
            // This wraps the offset back down; with PointTime 0.05, a per-frame step of 0.01 and
            // an offset of 0.052, the result is 0.052 - 0.04 = 0.012.
            MoveTimeOffset -= PointTime - Time.deltaTime * TrajectoryMoveSpeed;
        }
    }




}
