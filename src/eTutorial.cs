/*
 * Forwards each of its five click handlers to the matching method on
 * Singleton<cTutorial>.Instance; ThreeSecondsColliderClicked goes to ThreeSecondColliderClicked.
 */
using UnityEngine;

public class eTutorial : MonoBehaviour
{

    public void GameMode3DClicked()
    {
        Singleton<cTutorial>.Instance.GameMode3DClicked();
    }

    public void GameMode2DClicked()
    {
        Singleton<cTutorial>.Instance.GameMode2DClicked();
    }

    public void GameModeOkButtonClicked()
    {
        Singleton<cTutorial>.Instance.GameModeOkButtonClicked();
    }

    public void ThreeSecondsColliderClicked()
    {
        Singleton<cTutorial>.Instance.ThreeSecondColliderClicked();
    }

    public void WelcomeColliderClicked()
    {
        Singleton<cTutorial>.Instance.WelcomeColliderClicked();
    }
}
