/*
 * Checks the library helpers, mostly without a scene: saving and loading per type, JSON failures,
 * property totals, per-object actor registries, serialized parameters, angle limits and layer
 * utilities. TestSave is the ISave the save tests use.
 */
using System.Collections.Generic;
using System.IO;
using Landador.Game;
using Landador.Game.Data;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Landador.Tests
{
    public class TestSave : ISave
    {
        public int value;

        public void InitData()
        {
            // 7 marks an instance made by InitData, as opposed to one read from a file or left at
            // the default 0.
            value = 7;
        }
    }

    public class LibraryTests : Play
    {
        [Fact]
        public void SaveSystemKeepsJsonPerTypeUnderThePersistentPathAndOtherwiseGivesAnInitialisedOne()
        {
            // The file name is the lower-cased type name plus "_gamedata.sav"; deleting first
            // keeps a file from an earlier run from hiding the InitData fallback that the next
            // line checks.
            string path = Path.Combine(Application.persistentDataPath, "testsave_gamedata.sav");
            SaveSystem.DeleteData<TestSave>();
            Assert.Equal(7, SaveSystem.LoadData<TestSave>().value);

            SaveSystem.SaveData(new TestSave { value = 3 });
            // Reading the file through JsonSystem shows that SaveData writes JSON under that exact
            // path.
            Assert.Equal(3, JsonSystem.LoadData<TestSave>(path).value);
            Assert.Equal(3, SaveSystem.LoadData<TestSave>().value);

            SaveSystem.DeleteData<TestSave>();
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void IOSystemLogsWhatJsonSystemThrows()
        {
            // GetTempFileName creates the file, and "{ bad" makes its content malformed JSON.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "{ bad");
            // IOSystem catches the parse failure, returns null and writes a line containing
            // "Error: ", whereas JsonSystem lets the JsonException and, for a missing file, a
            // FileNotFoundException through.
            string output = Output(() => Assert.Null(IOSystem.LoadData<TestSave>(path)));
            Assert.Contains("Error: ", output);
            Assert.ThrowsAny<JsonException>(() => JsonSystem.LoadData<TestSave>(path));
            Assert.Throws<FileNotFoundException>(() => JsonSystem.LoadData<TestSave>(path + ".missing"));
            Assert.Equal(5, JsonSystem.LoadDataFromJson<TestSave>("{\"value\": 5}").value);
            File.Delete(path);
        }

        [Fact]
        public void PropertiesTotalTheirModifiersAndANameKeepsItsFirstProperty()
        {
            var mgr = new PropertyMgr();
            float reported = 0;
            FloatProperty speed = mgr.CreateFloatProperty("speed", 10, total => reported = total);
            // Modifiers combine as the base times one plus the multipliers, plus the adds: 10 ×
            // 1.5 + 2 = 17, and the callback receives each new total.
            speed.AddPropertyMul(0.5f);
            speed.AddPropertyAdd(2);
            Assert.Equal(17, speed.Total);
            Assert.Equal(17, reported);
            // A second create under the same name returns the first property with its modifiers
            // and callback kept but its base now 20: 20 × 1.5 + 2 = 32, reported to the first
            // callback and not the new one.
            Assert.Same(speed, mgr.CreateFloatProperty("speed", 20, total => reported = -1));
            Assert.Equal(32, speed.Total);
            Assert.Equal(32, reported);

            BoolProperty flag = mgr.CreateBoolProperty("flag", false);
            Assert.False(flag.Total);
            // Two trues and one false still leave it true; only the second false brings it back,
            // so each true needs a matching false.
            flag.Modify(true);
            flag.Modify(true);
            flag.Modify(false);
            Assert.True(flag.Total);
            flag.Modify(false);
            Assert.False(flag.Total);
            // Unlike the float case, the repeated create with true leaves the total at false.
            Assert.Same(flag, mgr.CreateBoolProperty("flag", true));
            Assert.False(flag.Total);

            // A name already held by a property of another type gives null both on create and on a
            // typed get.
            Assert.Null(mgr.CreateFloatProperty("flag", 1));
            Assert.Null(mgr.GetProperty<FloatProperty>("flag"));
        }

        [Fact]
        public void ActorUtilityKeepsEventsVarsResultsAndPropertiesPerObjectUntilUnregistered()
        {
            var actor = new GameObject("actor");
            var other = new GameObject("other");
            var calls = new List<string>();
            // GetBool and Get at indices past the three args passed give false and null, which is
            // why the expected string ends in "False " with a trailing space.
            ActorEvent first = args => calls.Add($"first {args.GetInt(0)} {args.GetString(1)} {args.GetVector3(2)} {args.GetBool(3)} {args.Get<GameObject>(4)}");
            ActorEvent second = args => calls.Add("second");
            actor.Register("hit", first);
            actor.Register("hit", second);
            actor.Dispatch("hit", 3, "x", new Vector3(1, 2, 3));
            // Unregistering one handler keeps the other, and dispatching on other reaches nothing,
            // as handlers belong to the object they were registered on.
            actor.Unregister("hit", first);
            actor.Dispatch("hit");
            other.Dispatch("hit");
            Assert.Equal(new[] { "first 3 x (1.00, 2.00, 3.00) False ", "second", "second" }, calls);

            actor.RegisterVar("hp", () => 1);
            // A second RegisterVar under the same name replaces the first; a missing name, or the
            // same name on another object, reads as 0.
            actor.RegisterVar("hp", () => 2);
            Assert.Equal(2, actor.GetVar<int>("hp"));
            Assert.Equal(0, actor.GetVar<int>("mp"));
            Assert.Equal(0, other.GetVar<int>("hp"));

            actor.RegisterResult("can", args => args.GetFloat(0) > 1);
            // The second result replaces the first, so 3 fails the > 5 test and 6 passes; asking
            // for an int from this bool result gives 0, and an unknown name gives false.
            actor.RegisterResult("can", args => args.GetFloat(0) > 5);
            Assert.False(actor.GetResult("can", 3));
            Assert.True(actor.GetResult("can", 6));
            Assert.Equal(0, actor.GetResult<int>("can", 6));
            Assert.False(actor.GetResult("none"));
            Assert.False(other.GetResult("can", 6));

            actor.RegisterFloatProperty("speed", 4);
            other.RegisterBoolProperty("alive", true);
            Assert.Equal(4, actor.GetFloatProperty("speed").Total);
            Assert.True(other.GetBoolProperty("alive").Total);
            Assert.Null(other.GetFloatProperty("speed"));
            Assert.Null(actor.GetBoolProperty("alive"));

            // UnregisterAll drops this object's handlers, vars, results and properties together.
            actor.UnregisterAll();
            actor.Dispatch("hit");
            Assert.Equal(3, calls.Count);
            Assert.Equal(0, actor.GetVar<int>("hp"));
            Assert.False(actor.GetResult("can", 6));
            Assert.Null(actor.GetFloatProperty("speed"));

            var group = actor.AddComponent<CanvasGroup>();
            // The Try calls switch enabled on a component the object has and, as the call on other
            // shows, do nothing without throwing when it has none.
            actor.TryInactiveComponent<CanvasGroup>();
            Assert.False(group.enabled);
            actor.TryActiveComponent<CanvasGroup>();
            Assert.True(group.enabled);
            other.TryInactiveComponent<CanvasGroup>();
        }

        [Fact]
        public void SerializedParamsReadBackAsTheirTypes()
        {
            SerializeObject Item(SerializeObjectType type, string val) => new SerializeObject { type = type, val = val };
            var serialized = new SerializeActorParams
            {
                args = new[]
                {
                    Item(SerializeObjectType.Int, "4"),
                    Item(SerializeObjectType.Float, "1.5"),
                    Item(SerializeObjectType.String, "s"),
                    Item(SerializeObjectType.Vector3, "1,2,3"),
                    Item(SerializeObjectType.Quaternion, "0,0.5,0,1"),
                    Item(SerializeObjectType.Bool, "true"),
                    Item(SerializeObjectType.None, "x"),
                },
            };

            // Each entry's val is read by its type, vectors and quaternions as comma-separated
            // floats; None gives null, and params with no args array give a null array rather than
            // an empty one.
            Assert.Equal(new object[] { 4, 1.5f, "s", new Vector3(1, 2, 3), new Quaternion(0, 0.5f, 0, 1), true, null }, serialized.ToArray());
            Assert.Null(new SerializeActorParams().ToArray());
        }

        [Fact]
        public void AnglesAreNormalisedAndHeldInTheirWindow()
        {
            // 370 normalises to 10, inside ±45; -450 normalises to -90 and 190 to -170, and both
            // clamp to -45.
            Assert.Equal(10, MathUtil.LimitEulerAngleByAngleRange(370, -45, 45));
            Assert.Equal(-45, MathUtil.LimitEulerAngleByAngleRange(-450, -45, 45));
            Assert.Equal(-45, MathUtil.LimitEulerAngleByAngleRange(190, -45, 45));

            // The offset shifts the window: -30..30 plus 10 is -20..40, so 50 gives 40 and -100
            // gives -20.
            Assert.Equal(40, MathUtil.LimitEulerAngleByAngleRangeWithOffset(50, -30, 30, 10));
            Assert.Equal(-20, MathUtil.LimitEulerAngleByAngleRangeWithOffset(-100, -30, 30, 10));
            // With offset 180 the window 170..190 crosses ±180, so 175 stays, 90 goes to 170, -90
            // to -170, and 0, 170 away from either edge, to -170.
            Assert.Equal(175, MathUtil.LimitEulerAngleByAngleRangeWithOffset(175, -10, 10, 180));
            Assert.Equal(170, MathUtil.LimitEulerAngleByAngleRangeWithOffset(90, -10, 10, 180));
            Assert.Equal(-170, MathUtil.LimitEulerAngleByAngleRangeWithOffset(-90, -10, 10, 180));
            Assert.Equal(-170, MathUtil.LimitEulerAngleByAngleRangeWithOffset(0, -10, 10, 180));
        }

        [Fact]
        public void EngineUtilBuildsLayersAndClearsChildrenAndLayerUtilGivesItsMasks()
        {
            var parent = new GameObject("parent");
            parent.transform.position = new Vector3(1, 2, 0);
            // NewGameObjectOnThis parents the new object to the transform and places it at the
            // parent's world position.
            GameObject child = parent.transform.NewGameObjectOnThis("child");
            GameObject grandchild = child.transform.NewGameObjectOnThis("grandchild");
            Assert.Same(parent.transform, child.transform.parent);
            Assert.Equal(new Vector3(1, 2, 0), child.transform.position);

            // SetAllChildLayer reaches the transform and its direct children only, so the
            // grandchild keeps Default.
            parent.transform.SetAllChildLayer(LayerUtil.Interact);
            Assert.Equal(new[] { LayerUtil.Interact, LayerUtil.Interact, LayerUtil.Default }, new[] { parent.layer, child.layer, grandchild.layer });

            LayerMask interact = LayerUtil.GetInteractLayerMask();
            Assert.Equal(1025, (int)interact);
            Assert.True(interact.IsContainsLayer(LayerUtil.Interact));
            Assert.False(interact.IsContainsLayer(LayerUtil.AI));
            Assert.Equal(448, (int)LayerUtil.GetEntityLayerMask());
            Assert.True(LayerUtil.PlayerIgnoreCollision.IsPlayerLayer());
            Assert.False(LayerUtil.AI.IsPlayerLayer());

            // Deletion is deferred: the child still counts until Engine.Frame runs, and after that
            // it compares equal to null, as a destroyed Unity object does.
            parent.transform.DeleteAllChild();
            Assert.Equal(1, parent.transform.childCount);
            Engine.Frame();
            Assert.Equal(0, parent.transform.childCount);
            Assert.True(child == null);
        }
    }
}
