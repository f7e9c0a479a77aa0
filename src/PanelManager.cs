/*
 * Switches the UI between screens by turning GameObjects on and off, each Show method hiding the
 * panels the new screen replaces. The pause, settings, revive and new-road popups are only
 * switched on here, and nothing in this class switches off the settings or new-road popups. Game
 * over can appear at once or after a half-second coroutine wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public GameObject homePanel;
    public GameObject hudPanel;
    public GameObject gameOverPanel;
    public GameObject revivePanel;

    public GameObject skinShop;
    public GameObject challengePanel;
    public GameObject pausePopup;
    public GameObject settingsPopup;
    public GameObject newRoadPopup;

    public void ShowHUDPanel()
    {
        homePanel.SetActive(false);
        gameOverPanel.SetActive(false);

        skinShop.SetActive(false);
        challengePanel.SetActive(false);
        pausePopup.SetActive(false);
        revivePanel.SetActive(false);

        hudPanel.SetActive(true);
    }

    /// <summary>
    /// With delay true, the HUD, home and revive panels hide at once, but the game-over panel
    /// appears only after the coroutine's wait.
    /// </summary>
    public void ShowGameOverPanel(bool delay)
    {
        hudPanel.SetActive(false);
        homePanel.SetActive(false);
        revivePanel.SetActive(false);

        if (delay)
        {
            StartCoroutine(ShowGameOverDelayed());
        }
        else
        {
            gameOverPanel.SetActive(true);
        }
    }

    IEnumerator ShowGameOverDelayed()
    {
        yield return new WaitForSeconds(0.5f);//make a delay
        gameOverPanel.SetActive(true);
    }

    public void ShowRevivePanel()
    {
        revivePanel.SetActive(true);
    }

    public void ShowSkinShop()
    {
        homePanel.SetActive(false);
        skinShop.SetActive(true);
    }

    public void ShowChallengePanel()
    {
        homePanel.SetActive(false);
        challengePanel.SetActive(true);
    }

    public void ShowPausePopup()
    {
        pausePopup.SetActive(true);
    }

    public void ShowSettingsPopup()
    {
        settingsPopup.SetActive(true);
    }

    public void ShowNewRoadPopup(int newRoadIndex)
    {
        // The static index must be set before activation, because NewRoadPopup reads it in
        // OnEnable to pick its sprite.
        NewRoadPopup.newRoadIndex = newRoadIndex;
        newRoadPopup.SetActive(true);
    }
}
