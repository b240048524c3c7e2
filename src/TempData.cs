/*
 * Runs a timed memory-match game. A row of six slots holds gameLevel random Sun, Moon or Star
 * items padded with Unlock items, and the player must press them in order before nowTime runs out.
 * Update initializes on Default and ticks the clock. MatchItem advances or rolls back progress
 * through CountScore, which scores, adds time, raises the level and rebuilds the row. On timeout,
 * ContinueJudge opens the game-over window: ContinueGame grants one extension per game, and
 * GameOver saves a beaten best score in PlayerPrefs and restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempData : MonoBehaviour
{
    public GameObject maxScoreGameObject;
    public GameObject curScoreGameObject;
    public GameObject scoreRatioGameObject;
    public GameObject nowTimeGameObject;
    public GameObject gameItemBoxObject;
    public GameObject gameItemObject_Sun;
    public GameObject gameItemObject_Moon;
    public GameObject gameItemObject_Star;
    public GameObject gameItemObject_Unlock;
    public GameObject gameOverWindow;
    public GameObject waitingWindow;
    public GameObject[] gameItemList;
    public int maxScore;
    public int curScore;
    /// <summary>
    /// The multiplier applied to each cleared row; it grows by scoreAddRatio per clear and drops
    /// back to 1 on any miss.
    /// </summary>
    public float scoreRatio = 1;
    public float scoreAddRatio = 0.1f;
    /// <summary>
    /// nowTime is the seconds left; totalTime counts only running seconds and feeds the best-score
    /// rate check; addTime is the bonus per cleared row.
    /// </summary>
    public float nowTime;
    public float totalTime;
    public float addTime;
    public float subAddTime = 0.05f;
    public GameStateEnum gameState;

    /// <summary>
    /// The index of the next slot the player must match, from 0.
    /// </summary>
    public int matchNumber;

    // 关卡级别
    public int gameLevel;
    public int gameAudio;
    public int gameVoice;
    /// <summary>
    /// Allows one continue per game: InitData sets it and ContinueGame clears it.
    /// </summary>
    bool canContinue;
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    public void InitData()
    {
        // The old row must be destroyed before gameItemList is replaced, since DestoryGameItem
        // walks the current array.
        DestoryGameItem();
        gameOverWindow.SetActive(false);
        maxScore = ReadMaxScore();
        curScore = 0;
        scoreRatio = 1;
        nowTime = 5;
        totalTime = 0;
        addTime = 2.5f;
        gameLevel = 1;
        canContinue = true;
        gameState = GameStateEnum.Prepare;
        RefreshData();
        gameItemList = new GameObject[6];
        CreateItem(gameLevel);
        gameAudio = PlayerPrefs.GetInt("gameVoice", 1);
        gameVoice = PlayerPrefs.GetInt("gameVoice", 1);
    }
    public void CreateItem(int number)
    {
        matchNumber = 0;
        int randomNumber;
        GameObject[] gameItemObject = new GameObject[4];
        gameItemObject[0] = gameItemObject_Unlock;
        gameItemObject[1] = gameItemObject_Sun;
        gameItemObject[2] = gameItemObject_Moon;
        gameItemObject[3] = gameItemObject_Star;

        int i = 0;
        for (; i < number; i++)
        {
            // Integer Random.Range excludes the upper bound, so this picks 1, 2 or 3 and never the
            // Unlock entry at 0.
            randomNumber = Random.Range(1, 4);
            gameItemList[i] = Instantiate(gameItemObject[randomNumber], gameItemBoxObject.transform);
            gameItemList[i].name = gameItemObject[randomNumber].name;
        }
        // Remaining slots up to six get Unlock items; at level 6 none are added.
        for (; i < 6; i++)
        {
            gameItemList[i] = Instantiate(gameItemObject[0], gameItemBoxObject.transform);
            gameItemList[i].name = gameItemObject[0].name;
        }
    }
    public void MatchItem(string itemName)
    {
        // The first press in Prepare starts the clock; presses in any state other than Prepare or
        // Running are ignored.
        if (gameState == GameStateEnum.Prepare)
        {
            gameState = GameStateEnum.Running;
        }
        else if (gameState != GameStateEnum.Running)
        {
            return;
        }
        if (gameItemList[matchNumber].name == itemName)
        {
            // Child 1 of an item is the image shown once its slot is matched.
            gameItemList[matchNumber].transform.GetChild(1).GetComponent<Image>().enabled = true;
            matchNumber++;
            if (matchNumber >= gameLevel)
            {
                CountScore(true);
            }
        }
        else
        {
            // The miss penalty grows with level: at level 3 it is 0.05 × 2 + 0.25 = 0.35 seconds.
            nowTime -= 0.05f * (gameLevel - 1) + 0.25f;
            // Hides marks from the current slot back to slot 0 and resets the multiplier on each
            // step; the loop ends at -1, so the increment returns matchNumber to 0.
            while (matchNumber >= 0)
            {
                gameItemList[matchNumber].transform.GetChild(1).GetComponent<Image>().enabled = false;
                CountScore(false);
                matchNumber--;
            }
            matchNumber++;
        }
    }
    public int ReadMaxScore()
    {
        return PlayerPrefs.GetInt("MaxScore", 0);
    }
    public void WriteMaxScore(int newMaxScore, float totalTime)
    {
        if (JudgeNewMaxScore(newMaxScore, totalTime))
        {
            PlayerPrefs.SetInt("MaxScore", newMaxScore);
        }
        else
        {
            Debug.Log("记录错误，不予以记录");
        }
    }
    public bool JudgeNewMaxScore(int newMaxScore, float totalTime)
    {
        // Accepts under 100 points per second of running time, so 500 points in 4 seconds (125) is
        // refused; with totalTime 0, any positive score gives infinity and is refused.
        if (newMaxScore / totalTime < 100)
        {
            return true;
        }
        return false;
    }
    public void CountScore(bool isRight)
    {
        if (isRight)
        {
            // The gain is level times multiplier, truncated: level 2 at 1.1 gives (int)2.2 = 2.
            curScore += (int)(gameLevel * scoreRatio);
            scoreRatio += scoreAddRatio;
            nowTime += addTime;
            // addTime falls by 0.05 per clear and is floored at 0.25, so from 2.5 it reaches the
            // floor after 45 clears.
            if ((addTime = addTime - subAddTime) < 0.25f)
            {
                addTime = 0.25f;
            }
            DestoryGameItem();
            // The level rises by one per cleared row and is capped at 6, the row size.
            if ((gameLevel += 1) > 6)
            {
                gameLevel = 6;
            }
            CreateItem(gameLevel);

        }
        else
        {
            scoreRatio = 1;
        }
        RefreshData();

    }
    public void DestoryGameItem()
    {
        foreach (GameObject destoryItem in gameItemList)
        {
            Destroy(destoryItem);
        }
    }
    public void RefreshData()
    {
        maxScoreGameObject.GetComponent<Text>().text = "" + maxScore;
        curScoreGameObject.GetComponent<Text>().text = "" + curScore;
        scoreRatioGameObject.GetComponent<Text>().text = scoreRatio.ToString("f2");
        nowTimeGameObject.GetComponent<Text>().text = nowTime.ToString("f2");
    }

    public void CountTime()
    {
        // Only Running drains the clock and adds to totalTime; Prepare holds it still.
        if (gameState == GameStateEnum.Running)
        {
            nowTime -= Time.deltaTime;
            totalTime += Time.deltaTime;
            nowTimeGameObject.GetComponent<Text>().text = nowTime.ToString("f2");
        }
        // Clamping to 0 and switching to Pause makes this branch fire once per timeout, not every
        // frame.
        if (nowTime < 0)
        {
            gameState = GameStateEnum.Pause;
            nowTime = 0;
            nowTimeGameObject.GetComponent<Text>().text = nowTime.ToString("f2");
            ContinueJudge();
        }
    }
    public void ContinueJudge()
    {
        // The same rollback as a miss: marks are hidden, the multiplier is reset and matchNumber
        // returns to 0.
        while (matchNumber >= 0)
        {
            gameItemList[matchNumber].transform.GetChild(1).GetComponent<Image>().enabled = false;
            CountScore(false);
            matchNumber--;
        }
        matchNumber++;
        gameOverWindow.SetActive(true);
        // The continue button is enabled only while the one continue is unused.
        gameOverWindow.transform.GetChild(0).GetChild(0).GetComponent<Button>().interactable = canContinue;
    }
    public void GameOver()
    {
        if (curScore > maxScore)
        {
            WriteMaxScore(curScore, totalTime);
        }
        InitData();
    }

    void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    public void CallVideoAd()
    {
        // The continue is granted in the same call, right after the video request.
        waitingWindow.SetActive(true);
        jo.Call("requestVideo");
        ContinueGame();
    }
    public void ContinueGame()
    {
        if (!canContinue)
        {
            return;
        }
        gameOverWindow.SetActive(false);
        // Adds 5 seconds to the clamped 0 and returns to Prepare, so the clock restarts on the
        // next press.
        nowTime += 5;
        nowTimeGameObject.GetComponent<Text>().text = nowTime.ToString("f2");
        gameState = GameStateEnum.Prepare;
        canContinue = false;
        if (curScore > maxScore)
        {
            WriteMaxScore(curScore, totalTime);
        }
    }

    void Update()
    {
        // An enum field starts at Default, so the first Update initializes; InitData sets Prepare,
        // so this runs once per reset.
        if (gameState == GameStateEnum.Default)
        {
            InitData();
        }
        CountTime();
    }
}
// 游戏进行中的状态
public enum GameStateEnum
{
    Default,    //默认
    Prepare, //准备状态
    Running, //开始状态
    Pause,  //暂停状态
    GameOver    //结束状态
}
