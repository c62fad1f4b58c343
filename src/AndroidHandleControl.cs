/*
 * Turns JSON key events, passed in as a string, into simulated presses on the buttons of a
 * DanceKeyboard. AndroidHandleEvent parses the string and hands a key code and click state to
 * InputControl. InputControl acts only while an EventControl<DanceControl, int> instance exists.
 * Keypressed looks up the keyboard, caches it, and sends press and click messages to each key
 * whose name matches.
 */
using MyJSON;
using UnityEngine;
//按键转发
public class AndroidHandleControl : MonoBehaviour
{
    /// <summary>
    /// Stays null until a DanceKeyboard exists in the scene, then is cached by the first Keypressed
    /// call that finds one.
    /// </summary>
    DanceKeyboard danceKeyboard;
    void AndroidHandleEvent(string strJson)
    {
        JsonData jsonData = JsonMapper.ToObject(strJson);

        // Messages missing either field are ignored. Both values are cast from integers, so
        // keyCode 0 becomes up and 4 becomes confirm, following the enum order below.
        if (jsonData.ContainsKey("keyCode") && jsonData.ContainsKey("keyState"))
        {
            KEYCODE keyCode = (KEYCODE)jsonData["keyCode"].ToInt();
            CLICKSTATE clickState = (CLICKSTATE)jsonData["keyState"].ToInt();
            InputControl(keyCode, clickState);
        }
    }
    //按键状态判断
    enum KEYCODE
    {
        up,
        down,
        left,
        right,
        confirm,
        esc,
    }
    void InputControl(KEYCODE keyCode, CLICKSTATE clickState)
    {

        if (EventControl<DanceControl, int>.instance != null)
        {
            if (keyCode == KEYCODE.up)
            {
                //UP
                Keypressed("BlueBall");
            }
            else if (keyCode == KEYCODE.down)
            {
                //DOWN
                Keypressed("PinkBall");
            }
            else if (keyCode == KEYCODE.left)
            {
                //left
                Keypressed("YellowBall");
            }
            else if (keyCode == KEYCODE.right)
            {
            }
            //enter
            else if (keyCode == KEYCODE.confirm)
            {
                // Only confirm checks the click state; the directional keys fire for every state
                // received.
                if (clickState == CLICKSTATE.Ended)//只完成了	点击	计数
                    Keypressed("Button");
            }
        }
    }
    void Keypressed(string keyname)
    {
        if (danceKeyboard == null)
            danceKeyboard = FindObjectOfType(typeof(DanceKeyboard)) as DanceKeyboard;
        if (danceKeyboard != null)
        {
            GameObject[] objs = danceKeyboard.keys;
            foreach (GameObject key in objs)
            {
                if (key.name == keyname)
                {
                    key.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    key.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
