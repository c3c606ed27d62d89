/*
 * Sets the lobby header's star and coin texts and shows or hides its achievement badge; callers
 * pass the strings already formatted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyTopUISetter : MonoBehaviour
{

    [SerializeField]
    private Text starText;
    [SerializeField]
    private Text coinText;

    [SerializeField]
    private GameObject achievementBadge;

    public void SetStarText(string star)
    {
        starText.text = star;
    }

    public void SetCoinText(string coin)
    {
        coinText.text = coin;
    }

    public void ToggleAchievementBadge(bool isOn)
    {
        achievementBadge.SetActive(isOn);
    }
}
