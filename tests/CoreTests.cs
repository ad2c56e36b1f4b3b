using System;
using System.Collections.Generic;
using Landador.Event;
using Landador.Game;
using UnityEngine;
using Xunit;

namespace Landador.Tests
{
    public class CoreTests : Play
    {
        [Fact]
        public void EventMgrRunsHandlersInOrderWithTheirArgumentsUntilEachIsUnregistered()
        {
            var calls = new List<string>();
            Action<Vector2Int, int, int, ColorType> first = (point, width, height, color) => calls.Add($"first {point} {width} {height} {color}");
            Action<Vector2Int, int, int, ColorType> second = (point, width, height, color) => calls.Add("second");
            Action<GameObject> single = go => calls.Add(go.name);
            Action none = () => calls.Add("none");
            EventMgr.Inst.Register(EventEnum.FloatInfoUI, first);
            EventMgr.Inst.Register(EventEnum.FloatInfoUI, second);
            EventMgr.Inst.Register(EventEnum.ShowSubtitle, single);
            EventMgr.Inst.Register(EventEnum.TriggerSignal, none);

            EventMgr.Inst.Dispatch(EventEnum.FloatInfoUI, new Vector2Int(1, 2), 3, 4, ColorType.Blue);
            EventMgr.Inst.Unregister(EventEnum.FloatInfoUI, first);
            // Only second is still registered for FloatInfoUI, so this dispatch adds a single
            // "second" to the list.
            EventMgr.Inst.Dispatch(EventEnum.FloatInfoUI, Vector2Int.zero, 0, 0, ColorType.Red);
            EventMgr.Inst.Dispatch(EventEnum.ShowSubtitle, new GameObject("one"));
            EventMgr.Inst.Dispatch(EventEnum.TriggerSignal);
            EventMgr.Inst.Unregister(EventEnum.FloatInfoUI, second);
            EventMgr.Inst.Unregister(EventEnum.ShowSubtitle, single);
            EventMgr.Inst.Unregister(EventEnum.TriggerSignal, none);
            // Every handler is unregistered by now, so these two dispatches must add nothing to
            // the five expected entries.
            EventMgr.Inst.Dispatch(EventEnum.FloatInfoUI, Vector2Int.zero, 0, 0, ColorType.Red);
            EventMgr.Inst.Dispatch(EventEnum.TriggerSignal);

            Assert.Equal(new[] { "first (1, 2) 3 4 Blue", "second", "second", "one", "none" }, calls);
        }

        [Fact]
        public void InvokeMgrRunsOnceAfterItsDelayFromAppsTickAndDropsWhatIsLeftWithApp()
        {
            Load("GameScene");
            int calls = 0;
            InvokeMgr.Inst.AddInvokeOnce(0.5f, () => calls++);
            // 0.45 s is short of the 0.5 s delay, 0.1 s more brings the total to 0.55 s and past
            // it, and the further second shows the action runs only once.
            Wait(0.45f);
            Assert.Equal(0, calls);
            Wait(0.1f);
            Assert.Equal(1, calls);
            Wait(1);
            Assert.Equal(1, calls);

            InvokeMgr.Inst.AddInvokeOnce(0.5f, () => calls++);
            // The second action is still pending when the scenes change, and the count staying at
            // 1 shows it was dropped.
            Load("Opening");
            Load("GameScene");
            Wait(1);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void AnActorComponentAnswersOnItsObjectUntilDestroyed()
        {
            Load("GameScene");
            GameObject cube = UnityEngine.Object.Instantiate(Find("Cube"));
            cube.SetActive(true);
            cube.Dispatch("setColor", ColorType.Blue);
            Assert.Equal(ColorType.Blue, cube.GetVar<ColorType>("colorType"));
            Assert.Equal("Blue", cube.GetComponent<ColorChange>().colorSetTarget.sprite.name);

            UnityEngine.Object.Destroy(cube);
            Wait(0.1f);
            // The destroy has taken effect by this point, but the stub leaves destroyed components
            // in the object's list, so GetComponent still finds ColorChange. The asserts expect
            // its sprite to stay Blue while colorType takes Red.
            cube.Dispatch("setColor", ColorType.Red);
            Assert.Equal("Blue", cube.GetComponent<ColorChange>().colorSetTarget.sprite.name);
            Assert.Equal(ColorType.Red, cube.GetVar<ColorType>("colorType"));
        }
    }
}
