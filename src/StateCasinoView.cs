/*
 * Runs a prize wheel. StartOnce moves a light marker to the first slot, then calls LinearLottate
 * every 0.01 s. Each call adds a speed value to an offset, and whenever the offset reaches
 * max_speed the marker steps to the next slot in prizeArray. The speed rises through the first
 * half of the run, jumps, then falls, so steps come slow, fast, then slow. After base_targetGrid
 * plus extra_targetGrid steps, RestartRollTable stops the repeat and allows another start.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class StateCasinoView : BaseView
{
    public UISprite[] prizeArray;

    public GameObject lightObject;

    int cur_gridIndex = 0;

    float speed = 0;
    float offset = 0;

    float tatalGrid;
    public UISlider sliderBar;
    public UILabel hasLabel;
    public UILabel totalLabel;
    public UILabel tableNameLabel;

    int hasTimes;
    int totalTimes;

    float barValue;

    bool isPause = true;

    //少步运动速度值
    float max_speed = 1;

    //停止速度调整百分比值
    float offset_speed = 0.1f;


    //转盘中格子总数
    float base_targetGrid = 64;

    //额外运动格，用于 减速效果
    int extra_targetGrid = 9;


    float ratio = 3;

    string[] tableNames = new string[]{"黄金转盘","一般转盘"};
    void Start()
    {
        // 64 + 9 gives 73 steps per run.
        tatalGrid = base_targetGrid + extra_targetGrid;
        
        SetRightBarInfo(9,10);


    }

    void SetRightBarInfo(int hasTimes, int totalTimes) {
        hasLabel.text = hasTimes.ToString();
        totalLabel.text = totalTimes.ToString();
        tableNameLabel.text = tableNames[0].ToString();
        // The float cast keeps 9 of 10 at 0.9 instead of integer 0.
        sliderBar.sliderValue = (float)hasTimes / totalTimes;
        
    }

    public void StartOnce()
    {
        // isPause blocks a second repeating invoke while a run is active.
        if(isPause)
        {
            isPause = false;
            cur_gridIndex = 0;

            lightObject.transform.position = prizeArray[0].transform.position;

            InvokeRepeating("LinearLottate", 0, 0.01f);
        }
    
    }

    void LinearLottate()
    {
        // At index 0, speed is 0.1, so a step takes about ten ticks. At 32 it is about 0.54, so a
        // step takes two ticks. At 33 it is about 1.74, so a step takes one tick. At 72 it is
        // about 0.14.
        if(cur_gridIndex <= base_targetGrid/2)
        {
            speed = cur_gridIndex/tatalGrid + offset_speed;
        }
        else
        {
            speed = (tatalGrid - cur_gridIndex)/tatalGrid * ratio + offset_speed;  
        }

        if(offset < max_speed)
        {
            offset += speed;
            Debug.Log("++++");
        }
        else
        {
            Debug.Log("over");
            offset = 0;

            GoNext();
        }


        Singleton<LogManager>.instance.DebugLog("speed:  "+ speed + ",cur_gridIndex:  "+ cur_gridIndex);


        
        //如果大于 目标格子数量后，结束方法
        if(cur_gridIndex >= base_targetGrid + extra_targetGrid)
        {
            RestartRollTable();
        }

    }


    //重启转盘
    void RestartRollTable()
    {
        isPause = true;
        CancelInvoke();

        speed = 0;
        offset = 0;
    }

    void GoNext()
    {
        cur_gridIndex++;

        // The modulo wraps the step count onto the slots.
        lightObject.transform.position = prizeArray[cur_gridIndex % prizeArray.Length].transform.position;
    }

    void OnClickBackStateCommunityHall()
    {
        Singleton<LogManager>.instance.DebugLog("load StateCommunityHall OK");
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
    }
}
