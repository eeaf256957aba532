/*
 * Asks for the player's name once at scene start, unless the persisted game mode is "view" or a
 * saved game is loading. It disables and hides the game and mode UI, shows the input panel and
 * checks each frame until the panel's OnInputEnd fires. It then unsubscribes, passes the text to
 * Game.UpdatePlayerName and restores the UI.
 */
using System.Collections;
using UnityEngine;

class GameInputName : MonoBehaviour
{
    [SerializeField]
    private GameInputUI m_inputUI;

    private IEnumerator Start()
    {
        // Waiting one frame lets every other component's Start run before the singletons are used.
        yield return null;

        string gameMode = PersistentGameData.Singleton.GetString("game_mode", "normal");
        if (gameMode == "view")
        {
            yield break;
        }

        bool isLoadingGame = PersistentGameData.Singleton.GetBool("load_game", false);
        if (isLoadingGame)
        {
            yield break;
        }

        Game.Singleton.EnableGameUI(false);
        Game.Singleton.EnableModeUI(false);
        Game.Singleton.ShowGameUI(false);
        
        // Input name.
        bool isInputEnd = false;
        string inputValue = null;
        System.Action<string> onInputSubmit = (string v) =>
        {
            isInputEnd = true;
            inputValue = v;
        };

        m_inputUI.OnInputEnd += onInputSubmit;

        m_inputUI.gameObject.SetActive(true);
        while (!isInputEnd)
        {
            yield return null;
        }
        m_inputUI.gameObject.SetActive(false);

        m_inputUI.OnInputEnd -= onInputSubmit;

        Game.Singleton.UpdatePlayerName(inputValue);

        Game.Singleton.EnableGameUI(true);
        Game.Singleton.EnableModeUI(true);
        Game.Singleton.ShowGameUI(true);
    }
}
