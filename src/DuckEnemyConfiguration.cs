/*
 * Asset data for one enemy or bonus listed by a DucksConfiguration; it holds values only, and
 * Probability defaults to 1.
 */
using UnityEngine;

[CreateAssetMenu]
public class DuckEnemyConfiguration : ScriptableObject
{
	public bool Enabled;
	public string Name;
	public GameObject Prefab;
	public int Gold;
	public int Time;
	public Vector2 Speed;
    public Vector2 SpawnHeight;
    public GameObject HitEffect;
    public float Probability = 1f;
}
