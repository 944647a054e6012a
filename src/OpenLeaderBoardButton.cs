/*
 * UI handler that opens the platform leaderboard screen for a fixed leaderboard name whenever the
 * object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class OpenLeaderboardButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData pointerEventData)
    {
        // OpenLeaderBoard
        EasyMobile.GameServices.ShowLeaderboardUI("Top Killers");
    }
}
