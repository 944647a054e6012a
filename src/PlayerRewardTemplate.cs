/*
 * Fills a reward row once, at Start: the name is looked up by the asset's name, and the number
 * shows as number/total for progress rewards, else as the number alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRewardTemplate : MonoBehaviour
{
    public PlayerReward Reward;
    public Text NameText;
    public Text NumberText;

    private void Start()
    {
        NameText.text = Reward.name.Localized();
        NumberText.text = Reward.IsProgress
            ? string.Format("{0}/{1}", Reward.Number(), Reward.TotalNumber())
            : Reward.Number().ToString();
    }
}
