/*
 * Shows the player's gold in the attached Text and updates it on each OnGoldChanged event while
 * the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class StubGoldLabel : MonoBehaviour
{

	private Text _label;

	private void Start()
	{
		_label = GetComponent<Text>();
		OnGoldSet();
	}

	private void OnEnable()
	{
		Player.OnGoldChanged += OnGoldUpdated;
		OnGoldSet();
	}

	private void OnDisable()
	{
		Player.OnGoldChanged -= OnGoldUpdated;
	}

	[ContextMenu("Add Gold")]
	public void AddGold()
	{
		Singleton<Player>.Instance.AddGold(100);
	}

	private void OnGoldSet()
	{
		if (!Singleton<Player>.InstanceCreated) return;
		// The label is fetched here as well because OnEnable runs before Start, while _label is
		// still unset.
		_label = GetComponent<Text>();
		_label.text = Singleton<Player>.Instance.Gold.ToString();
	}

	private void OnGoldUpdated(int value, int difference)
	{
		_label.text = value.ToString();
	}

}
