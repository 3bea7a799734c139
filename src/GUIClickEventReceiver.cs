/*
 * Runs the single action chosen by clickType when a UI button is clicked. The action may switch
 * the menu screen, select a shop item, open the leaderboard, open an external page or store
 * listing, share a screenshot or quit. After the action it plays the tap sound, unless that action
 * turned the sound off. No click is handled while a share is loading.
 */
using UnityEngine;

public class GUIClickEventReceiver : MonoBehaviour
{
    /// <summary>
    /// Click type.
    /// </summary>
    public ClickType clickType;

    /// <summary>
    /// Hook this up to a button's click event. It reads clickType on every call, so changing the
    /// field at runtime changes which action runs.
    /// </summary>
    public void OnClick()
    {
        // While a share is loading, the click does nothing at all, not even the tap sound.
        if(GameServicesManager.instance.IsShareLoading)
        {
            return;
        }

        // Stays true for screen switches and item selection. Every case that leaves the game,
        // opens the leaderboard or shares sets it to false.
        bool playSoundEffect = true;
        switch (clickType)
        {
            case ClickType.MainMenu:
                MenuGUIManager.instance.ShowGUI(GUIState.MainMenu);
                break;
            case ClickType.GoShop:
                MenuGUIManager.instance.ShowGUI(GUIState.Shop);
                break;
            case ClickType.StartGame:
                break;
            case ClickType.Pause:
                break;
            case ClickType.Resume:
                break;
            case ClickType.SelectItem:
                ShopManager.instance.SelectItem();
                break;
            case ClickType.LevelSelection:
                MenuGUIManager.instance.ShowGUI(GUIState.LevelSelection);
                break;
            case ClickType.OpenLeaderboard:
                playSoundEffect = false;
                GameServicesManager.instance.ShowLeaderBoard();
                break;
            case ClickType.Settings:
                MenuGUIManager.instance.ShowGUI(GUIState.Settings);
                break;
            case ClickType.MoreGamesFromUs:
                playSoundEffect = false;
                // This case and the link cases below hand control outside the game and skip the
                // tap sound.
                Application.OpenURL("market://search?q=pub:Rendavia+studio");
                break;
            case ClickType.Facebook:
                playSoundEffect = false;
                Application.OpenURL("https://www.facebook.com/pages/Rendavia-Studio/1390984807790556");
                break;
            case ClickType.Twitter:
                playSoundEffect = false;
                Application.OpenURL("https://twitter.com/RendaviaStudio");
                break;
            case ClickType.Exit:
                playSoundEffect = false;
                Application.Quit();
                break;
            case ClickType.RateUs:
                playSoundEffect = false;
                Application.OpenURL("market://details?id=com.issetstudio.pacificwar");
                break;
            case ClickType.NativeShare:
                playSoundEffect = false;
                NativeShare.instance.ShareScreenshotWithText();
                break;
        }

        // Plays the tap sound only for the cases that left the flag set.
        if (playSoundEffect)
        {
            AudioManager.instance.PlaySoundEffect(SoundEffects.GUITapSoundEffect);
        }
    }
}
