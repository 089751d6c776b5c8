/*
 * Drives the level entry dialog. initInfo looks up the level and its task from configuration and
 * fills in the task text and icon, the fight value, the gem count digits and the level number
 * digits. It then starts either the once-a-second countdown coroutine or the timer reset, and
 * starts the bounce-in of enterPart. gameBtnClick spends one gem, may start the recovery clock
 * stored in PlayerPrefs, and redraws the gem digits. After 0.7 s it writes the chosen level to
 * PlayerPrefs and loads GameScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

/// <summary>
/// 进入游戏
/// </summary>
public class EnterManager : MonoBehaviour
{
    public Text taskDesc;
    public Text fightValue;
    public Image[] manualNums;
    public Sprite[] manualSprites;
    public Sprite[] levelSprites;
    /// <summary>
    /// Set by initInfo. initLevelNum reads it, and doEnterGame writes it to PlayerPrefs as
    /// CurrentLevelId.
    /// </summary>
    private int levelId;
    //关卡ID
    public Image[] levelNums;
    public GameObject muanalAnim;
    //任务图片
    public Image taskIcon;
    public GameObject enterPart;
    //手动恢复计时器
    public Text timer;
    //防止连续点击
    private bool canClick = true;
    public void initInfo(int levelId)
    {
        this.levelId = levelId;
        LevelInfo levelInfo = ReadConfigureInfo.ReadLevelInfo(levelId);
        TaskInfo taskInfo = ReadConfigureInfo.ReadTaskInfo(levelInfo.TaskId);
        taskDesc.text = taskInfo.Desc;
        initFight(levelInfo);
        // The gem count chooses the digit images. Below 10 it shows one digit at x -32. From 10 to
        // 99 it shows tens then units, so 47 shows 4 and 7. At 100 or more it shows 99.
        if (AngleInfo.Angle.Manual < 10)
        {
            manualNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-32f, -132f, 0f);
            manualNums[0].sprite = manualSprites[AngleInfo.Angle.Manual];
            manualNums[1].gameObject.SetActive(false);
        }
        else if (AngleInfo.Angle.Manual < 100)
        {
            manualNums[1].gameObject.SetActive(true);
            manualNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-42f, -132f, 0f);
            manualNums[0].sprite = manualSprites[(AngleInfo.Angle.Manual) / 10];
            manualNums[1].sprite = manualSprites[(AngleInfo.Angle.Manual) % 10];
        }
        else
        {
            manualNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-42f, -132f, 0f);
            manualNums[1].gameObject.SetActive(true);
            manualNums[0].sprite = manualSprites[9];
            manualNums[1].sprite = manualSprites[9];
        }
        //任务图标
        if (taskInfo.Type.Equals(1))
        {
            //收集类型使用道具的图标
            taskIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(135f, 87f);
            // A collect task uses the task's own icon from the taskPrefab folder, at 135 by 87.
            taskIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/taskPrefab/" + taskInfo.IconPath).sprite;
        }
        else if (taskInfo.Type.Equals(3))
        {
            taskIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(94f, 87f);
            // Type 3 uses the drop model of the first object id listed in the task.
            taskIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/diao_luo/" + ReadConfigureInfo.getPropInfo(taskInfo.ObjectIDs[0]).DropModle).sprite;
        }
        else if (taskInfo.Type.Equals(4))
        {
            taskIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 70f);
            taskIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/taskPrefab/" + taskInfo.IconPath).sprite;
        }
        else if (levelId.Equals(7))
        {
            // Level 7 with any other task type also uses the task's own icon at 135 by 87.
            taskIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(135f, 87f);
            taskIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/taskPrefab/" + taskInfo.IconPath).sprite;
        }
        else
        {
            // All remaining task types load level_task_ followed by the type number, so type 2
            // loads level_task_2.
            taskIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(119f, 136f);
            taskIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/level_task_" + taskInfo.Type).sprite;
        }
        //关卡ID
        initLevelNum();
        //倒计时
        if (PlayerPrefs.GetInt("startRevivorManual") > 0)
        {
            // The countdown runs while recovery is flagged in startRevivorManual or while
            // AngelManual is below 5. The coroutine's loop checks only startRevivorManual, so when
            // that key is 0 it ends without updating.
            StartCoroutine(updateManual());
        }
        else if (PlayerPrefs.GetInt("AngelManual") < 5)
        {
            StartCoroutine(updateManual());
        }
        else
        {
            initManulInfo();
        }
        StartCoroutine(openEnterPart());
    }

    IEnumerator updateManual()
    {
        // Polls once a second while the recovery flag stays above 0. MapManager.manualPassTime is
        // taken as seconds passed in a 600 s period.
        while (PlayerPrefs.GetInt("startRevivorManual") > 0)
        {
            if (MapManager.manualPassTime < 600)
            {
                if (PlayerPrefs.GetInt("AngelManual") < 5)
                {
                    // The remaining time is 600 minus MapManager.manualPassTime, in seconds: 125 passed
                    // shows 475, formatted 07:55.
                    updateManualTime(600 - MapManager.manualPassTime);
                }
                else
                {
                    // The stored count is 5 or more, so the timer may be cleared instead of
                    // counting down.
                    initManulInfo();
                }
            }
            else
            {
                // At 600 or more seconds passed, the countdown stops being shown, and
                // initManulInfo clears the text if the gem count has reached 5.
                initManulInfo();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Builds mm:ss after the fixed label, padding each part to two digits by hand. 475 gives
    /// 07:55, 605 gives 10:05 and 42 gives 00:42.
    /// </summary>
    private void updateManualTime(int time)
    {
        if (time >= 60)
        {
            if (time / 60 < 10)
            {
                if (time % 60 < 10)
                {
                    timer.text = "剩余时间 0" + time / 60 + ":0" + time % 60;
                }
                else
                {
                    timer.text = "剩余时间 0" + time / 60 + ":" + time % 60;
                }
            }
            else
            {
                if (time % 60 < 10)
                {
                    timer.text = "剩余时间 " + time / 60 + ":0" + time % 60;
                }
                else
                {
                    timer.text = "剩余时间 " + time / 60 + ":" + time % 60;
                }
            }
        }
        else
        {
            if (time % 60 < 10)
            {
                timer.text = "剩余时间 00:0" + time % 60;
            }
            else
            {
                timer.text = "剩余时间 00:" + time % 60;
            }
        }
    }

    private void initManulInfo()
    {
        // Only clears the text. Below 5 gems the timer keeps whatever it last showed.
        if (AngleInfo.Angle.Manual >= 5)
        {
            timer.text = string.Empty;
        }
    }

    /// <summary>
    /// 打开进入框
    /// </summary>
    /// <returns></returns>
    private IEnumerator openEnterPart()
    {
        // f goes from 0 to 1 using real frame time, and easeOutBounceStyle1 turns it into the
        // scale factor. The loop can end with f past 1, so the last line sets the scale to exactly
        // 1.
        float f = 0.0f;
        // 0.5 with rate 2 makes the pop last about half a second.
        float time = 0.5f;
        double rate = 1.0 / time;
        while (f < 1.0f)
        {
            f += (float)(Time.deltaTime * rate);
            //关卡信息弹出
            enterPart.GetComponent<RectTransform>().localScale
               = Vector3.Lerp(Vector3.zero, new Vector3(1f, 1f, 1f), Tween.easeOutBounceStyle1(0f, 1f, f));
            yield return 0;
        }
        enterPart.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// 关卡属性值
    /// </summary>
    /// <param name="info"></param>
    private void initFight(LevelInfo info)
    {
        // Adds thousands separators and pads each lower group to three digits. 1002345 becomes 1 +
        // ",002" + ",345", and 12050 becomes 12 + ",050".
        if (info.FightValue >= 1000000)
        {
            fightValue.text = info.FightValue / 1000000 + "";
            if (info.FightValue % 1000000 / 1000 >= 100)
            {
                fightValue.text += "," + info.FightValue % 1000000 / 1000;
            }
            else if (info.FightValue % 1000000 / 1000 >= 10)
            {
                fightValue.text += ",0" + info.FightValue % 1000000 / 1000;
            }
            else
            {
                fightValue.text += ",00" + info.FightValue % 1000000 / 1000;
            }
            if (info.FightValue % 1000000 % 1000 >= 100)
            {
                fightValue.text += "," + info.FightValue % 1000000 % 1000;
            }
            else if (info.FightValue % 1000000 % 1000 >= 10)
            {
                fightValue.text += ",0" + info.FightValue % 1000000 % 1000;
            }
            else
            {
                fightValue.text += ",00" + info.FightValue % 1000000 % 1000;
            }
        }
        else if (info.FightValue >= 1000)
        {
            fightValue.text = info.FightValue / 1000 + "";
            if (info.FightValue % 1000 >= 100)
            {
                fightValue.text += "," + info.FightValue % 1000;
            }
            else if (info.FightValue % 1000 >= 10)
            {
                fightValue.text += ",0" + info.FightValue % 1000;
            }
            else
            {
                fightValue.text += ",00" + info.FightValue % 1000;
            }
        }
        else
        {
            // Below 1000 the value is shown as is, with no separator.
            fightValue.text = string.Empty + info.FightValue;
        }
    }

    public void closeBtnClick()
    {
        // Turns map touches back on before the dialog returns to the pool.
        MapManager.canTouch = true;
        //音效
        SoundManager.getInstance().Play(SoundInfo.getMusicName(FileType.SOUND_BUTTON));
        Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(transform);
    }

    public void gameBtnClick()
    {
        // With no gem left there is nothing to spend, so the level is not entered.
        if (!canClick || AngleInfo.Angle.Manual <= 0)
        {
            return;
        }
        // Set before any other work, so a second click during the 0.7 s wait is ignored.
        canClick = false;
        //音效
        SoundManager.getInstance().Play(SoundInfo.getMusicName(FileType.SOUND_BUTTON));
        //进入关卡会自动减少一个宝石
        AngleInfo.Angle.Manual--;

        // When the count falls below 5 and no recovery is running, recovery starts. The flag goes
        // to 1, the current time is saved as ddHHmmss in ReviveManulTime, and
        // MapManager.updateManul is raised.
        if (AngleInfo.Angle.Manual < 5)
        {
            if (PlayerPrefs.GetInt("startRevivorManual").Equals(0))
            {
                PlayerPrefs.SetInt("startRevivorManual", 1);
                PlayerPrefs.SetString("ReviveManulTime", DateTime.Now.ToString("ddHHmmss"));
                MapManager.updateManul = true;
            }
        }
        // Uses the same digit layout as initInfo, redrawn for the lowered count.
        if (AngleInfo.Angle.Manual < 10)
        {
            manualNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-32f, -132f, 0f);
            manualNums[0].sprite = manualSprites[AngleInfo.Angle.Manual];
            manualNums[1].gameObject.SetActive(false);
        }
        else if (AngleInfo.Angle.Manual < 100)
        {
            manualNums[1].gameObject.SetActive(true);
            manualNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-42f, -132f, 0f);
            manualNums[0].sprite = manualSprites[(AngleInfo.Angle.Manual) / 10];
            manualNums[1].sprite = manualSprites[(AngleInfo.Angle.Manual) % 10];
        }
        else
        {
            manualNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-42f, -132f, 0f);
            manualNums[1].gameObject.SetActive(true);
            manualNums[0].sprite = manualSprites[9];
            manualNums[1].sprite = manualSprites[9];
        }
        // Turns on muanalAnim, then doEnterGame waits 0.7 s before leaving the scene.
        muanalAnim.SetActive(true);

        StartCoroutine(doEnterGame());
    }

    IEnumerator doEnterGame()
    {
        yield return new WaitForSeconds(0.7f);
        // Map touches are turned back on and the PlayerPrefs keys are written before LoadLevel
        // switches to GameScene.
        MapManager.canTouch = true;
        PlayerPrefs.SetInt("IsGoldLevel", 0);
        PlayerPrefs.SetInt("CurrentLevelId", levelId);
        PlayerPrefs.SetString("LastScene", "MapScene");
        Application.LoadLevel("GameScene");
    }

    private void initLevelNum()
    {
        // Below 100 two digits are shown, so level 7 shows 0 and 7. From 100 to 999 three are
        // shown, so 235 shows 2, 3 and 5. At 1000 or more nothing is changed.
        if (levelId < 100)
        {
            levelNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-9f, 244f, 0f);
            levelNums[1].GetComponent<RectTransform>().localPosition = new Vector3(12f, 244f, 0f);
            levelNums[2].gameObject.SetActive(false);
            levelNums[0].sprite = levelSprites[levelId / 10];
            levelNums[1].sprite = levelSprites[(levelId) % 10];
        }
        else if (levelId < 1000)
        {
            levelNums[0].GetComponent<RectTransform>().localPosition = new Vector3(-21f, 244f, 0f);
            levelNums[1].GetComponent<RectTransform>().localPosition = new Vector3(-0f, 244f, 0f);
            levelNums[2].gameObject.SetActive(true);
            levelNums[0].sprite = levelSprites[levelId / 100];
            levelNums[1].sprite = levelSprites[(levelId % 100) / 10];
            levelNums[2].sprite = levelSprites[(levelId % 100) % 10];
        }
    }
}
