using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used to manage elements that are common to all the mini games
/// </summary>
public class MiniGamesController : MonoBehaviour
{
    /// <summary>
    /// Instance of the current MiniGamesController
    /// </summary>
    public static MiniGamesController Instance { get; private set; }

    /// <summary>
    /// Current minigame
    /// </summary>
    private MiniGame currentMiniGame;

    /// <summary>
    /// DataBase of all the miniGameDatas
    /// </summary>
    private Dictionary<string, MiniGameDatas> miniGamesDatas = new Dictionary<string, MiniGameDatas>();

    /// <summary>
    /// The list of all the episode1 minigames
    /// </summary>
    [SerializeField] private List<MiniGame> episode1MiniGames = new List<MiniGame>();

    /// <summary>
    /// The list of all the episode2 minigames
    /// </summary>
    [SerializeField] private List<MiniGame> episode2MiniGames = new List<MiniGame>();

    //////////////////////////////////////////////// PUBLIC METHODS ////////////////////////////////////////////////
    
    /// <summary>
    /// This method is used to register the current instance at the beginning of the scene
    /// </summary>
    private void Awake()
    {
        // Each Awake overwrites Instance, so only one controller should exist in the scene; the
        // last one awakened becomes the one everyone reaches.
        Instance = this;
    }

    /// <summary>
    /// Add the datas of a minigame into the MiniGameController database
    /// </summary>
    /// <param name="datasToStore_"></param>
    public void StoreMiniGameDatas(MiniGameDatas datasToStore_)
    {
        // Dictionary.Add throws on a duplicate key, so every stored MiniGameDatas needs a unique
        // miniGameName and must be stored only once.
        miniGamesDatas.Add(datasToStore_.miniGameName, datasToStore_);
    }

    /// <summary>
    /// This method is used to set all the necessary datas from all the game's minigames
    /// </summary>
    /// <param name="episodeName_"></param>
    /// <param name="sequenceName_"></param>
    public void SetupMiniGames(string episodeName_, string sequenceName_)
    {
        Debug.LogFormat("Setting up minigames for episode {0}...", episodeName_);

        // The list comes from the scenario's current episode name, not from episodeName_, so the
        // two should match or games from another episode get initialized.
        List<MiniGame> currentMiniGames = GetCurrentMiniGames();

        //boucle sur les minigames de l'episode
        foreach (Transform episode in transform)
        {
            //Si l'episode est le bon, on l'active et on active le state qui va bien
            if (episode.name == episodeName_)
            {
                // Only the child whose name equals episodeName_ stays active, and inside it only
                // the state named sequenceName_. A name matching nothing leaves every episode
                // hidden.
                episode.gameObject.SetActive(true);

                foreach (Transform state in episode.transform)
                {
                    if (state.name == sequenceName_)
                    {
                        state.gameObject.SetActive(true);
                    }
                    else
                    {
                        state.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                episode.gameObject.SetActive(false);
            }
        }

        //Initialize the current minigames
        foreach(MiniGame m in currentMiniGames)
        {
            // Init runs after the activation pass so that each game starts with its episode and
            // state objects already active.
            m.Init();
        }
    }

    /// <summary>
    /// This method is used to start the common MiniGameIntro, then launching the chosen minigame
    /// </summary>
    /// <param name="relatedMiniGame_"></param>
    public void StartMiniGameIntro(MiniGame relatedMiniGame_)
    {
        MiniGamesUI.Instance.Setup(relatedMiniGame_);
        SmartphoneUI.Instance.FeedMiniGameTab(relatedMiniGame_);
    }

    /// <summary>
    /// This method is called when the player talks to the remote experts on the smartphone
    /// </summary>
    /// <param name="status_"></param>
    public void ConsultingExperts(bool status_)
    {
        if (currentMiniGame != null)
        {
            MiniGamesUI.Instance.HideBottomBanner(status_);
            // The banner is hidden while experts are consulted (status_ true) and shown again when
            // they are not; with no current game nothing happens.
            currentMiniGame.ConsultingExperts(status_);
        }
    }

    /// <summary>
    /// THis method is used to set the current minigame reference
    /// </summary>
    /// <param name="newCurrentMiniGame_"></param>
    public void SetCurrentMiniGame(MiniGame newCurrentMiniGame_)
    {
        currentMiniGame = newCurrentMiniGame_;
    }

    public void ClearCurrentMiniGame()
    {
        currentMiniGame = null;
    }

    public bool IsDoingMiniGame()
    {
        return currentMiniGame != null;
    }

    /// <summary>
    /// this method is used to get the wanted minigame from its name
    /// </summary>
    /// <param name="name_"></param>
    /// <returns></returns>
    public MiniGame GetMiniGameFromName(string name_)
    {
        foreach(MiniGame m in GetCurrentMiniGames())
        {
            if(m.miniGameName == name_)
            {
                return m;
            }
        }

        return null;
    } 

    /// <summary>
    /// Leave the current Minigame
    /// </summary>
    public void LeaveCurrentMiniGame(bool isDone_)
    {
        if(currentMiniGame != null)
        {
            currentMiniGame.LeaveMiniGame(isDone_);
            // The reference is cleared only after LeaveMiniGame, so the game can still act as
            // current while it shuts down.
            ClearCurrentMiniGame();
        }
        else
        {
            Debug.LogError("Currentminigame is null !");
        }
    }

    public void ValidateCurrentMiniGame()
    {
        if(currentMiniGame != null)
        {
            currentMiniGame.GenerateFeedback();
        }
        else
        {
            Debug.LogError("Currentminigame is null !");
        }
    }

    public void HighlightMiniGame(string miniGameName_)
    {
        foreach (MiniGame m in GetCurrentMiniGames())
        {
            if (m.miniGameName == miniGameName_)
            {
                // Only the game with the matching name shows its informer; every other game in the
                // episode has it turned off.
                m.ShowInformer(true);
            }
            else
            {
                m.ShowInformer(false);
            }
        }
    }

    //////////////////////////////////////////////// PRIVATE METHODS ////////////////////////////////////////////////

    /// <summary>
    /// This method is used to get the current minigames for the actual episode
    /// </summary>
    /// <returns></returns>
    private List<MiniGame> GetCurrentMiniGames()
    {
        // Unknown episode names fall through to this empty list. The known cases return the
        // serialized list itself, not a copy.
        List<MiniGame> currentMiniGames = new List<MiniGame>();

        switch (ScenarioController.Instance.GetCurrentEpisodeName())
        {
            case "episode1": currentMiniGames = episode1MiniGames;break;
            case "episode2": currentMiniGames = episode2MiniGames; break;
        }

        return currentMiniGames;
    }
}
