/*
 * When the object awakes, builds one template instance per player reward under the container and
 * passes each reward to its PlayerRewardTemplate when present. It then sets the vertical scroll
 * snap's starting screen to the reward count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PlayerRewardsScreen : MonoBehaviour
{
    public GameObject RewardTemplate;
    public GameObject RewardsContextContainer;
    public Text AchivementsNumberText;

    public static bool IsListReversed = false;

    private void Awake()
    {
        if (Singleton<GameManager>.Instance.PlayerRewards.List.Count > 0)
        {
            // Reverses the shared GameManager list in place, so later readers see the new order,
            // and the list flips again on the next Awake while the flag is set.
            if (IsListReversed)
            {
                Singleton<GameManager>.Instance.PlayerRewards.List.Reverse();
            }

            var rewards = Singleton<GameManager>.Instance.PlayerRewards.List;

            for (var i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];

                var templateInstance = Instantiate(RewardTemplate, Vector3.zero, Quaternion.identity, RewardsContextContainer.transform);
                var playerRewardTemplate = templateInstance.GetComponent<PlayerRewardTemplate>();

                if (playerRewardTemplate != null)
                {
                    playerRewardTemplate.Reward = reward;
                }
            }

            var scrollSnap = GetComponentInChildren<VerticalScrollSnap>();
            scrollSnap.StartingScreen = rewards.Count;
        }
    }
}
