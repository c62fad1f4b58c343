using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The engine stand-in's frame loop is static state: tests that drive it share one collection.
    [Collection("Engine")]
    public class NguiTests
    {
        [Fact]
        public void RenameButtonClickSendsTheNameAndTheNoticeCheckboxState()
        {
            EngineLoop.Reset();
            // A new connection drops the in-game controllers, which would answer the view's open event.
            if (GameMainControl.instance != null) GameEventControl.instance.TriggerEvent(GameEvent.SOCKET_CONNECT_SUCESS);
            GameObject prompt = new GameObject("prompt");
            prompt.tag = "Prompt";
            RenameCardView view = EngineLoop.Place<RenameCardView>();
            EngineLoop.Step();
            object[] sent = null;
            EventHandler onRename = args => sent = args;
            var events = Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance;
            events.AddEventHandler(GameEvent.RENAMECARD_RENAME_CLICK, onRename);
            try
            {
                view.transform.Find("m_ReNameLabel").GetComponent<UILabel>().text = "Momo";
                GameObject renameButton = view.transform.Find("m_ReNameButton").gameObject;

                // A click reaches the view through the listener it set up in Awake.
                renameButton.SendMessage("OnClick");
                Assert.Equal(new object[] { "Momo", 1 }, sent);

                // Unticking the "ok" box changes what the next click sends.
                view.transform.Find("m_OkCheckBox").gameObject.SendMessage("OnClick");
                renameButton.SendMessage("OnClick");
                Assert.Equal(new object[] { "Momo", 0 }, sent);
            }
            finally
            {
                events.RemoveEventHandler(GameEvent.RENAMECARD_RENAME_CLICK, onRename);
                Object.DestroyImmediate(prompt);
            }
        }

        [Fact]
        public void ClampColorPanelGreysItsWidgetsWhenDarkened()
        {
            UIPanelColor panel = new GameObject("panel").AddComponent<UIPanelColor>();
            panel.changeColorMode = UIPanelColor.ChangeColorMode.ClampColor;
            GameObject child = new GameObject("label");
            child.transform.parent = panel.transform;
            UILabel label = child.AddComponent<UILabel>();
            label.color = Color.white;
            try
            {
                EngineLoop.Step();
                panel.colorNewMode = UIPanelColor.ColorMode.Middle;
                EngineLoop.Step();
                Assert.Equal(Color.grey, label.color);
            }
            finally
            {
                Object.DestroyImmediate(panel.gameObject);
            }
        }
    }
}
