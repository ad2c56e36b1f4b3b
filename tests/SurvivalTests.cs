/*
 * Checks survival mode and the board rules it shares with levels: the opening batch of five cubes,
 * the 3-by-3 recolour on a click, removal of runs of four, the step counter and rounds, and the
 * stop when no cell is free. Cubes are read back through Board, and cells are clicked at their
 * centres by adding 0.5 to the cell.
 */
using System;
using System.Linq;
using Landador.Event;
using Landador.Game;
using UnityEngine;
using Xunit;

namespace Landador.Tests
{
    public class SurvivalTests : Play
    {
        [Fact]
        public void SurvivalPlacesFiveCubesAndAClickStepsTheBoxAroundTheCube()
        {
            Load("GameScene");
            Do("press Survival");
            Wait(1);
            var before = Board();
            Assert.Equal(5, before.Count);
            Assert.Contains(Vector2Int.zero, before.Keys);
            // Each cube other than the centre has a neighbour one step away in x or y.
            Assert.All(before.Keys, cell => Assert.True(cell == Vector2Int.zero || before.Keys.Any(other => Math.Abs(other.x - cell.x) + Math.Abs(other.y - cell.y) == 1)));
            Assert.Equal("2", Text("StepText"));
            Assert.False(Find("UIPageLogin").activeSelf);
            Assert.True(Find("SurvivalMode").activeSelf);
            Assert.False(Find("LevelMode").activeSelf);

            Click(0.5f, 0.5f);

            // The box takes the clicked cube's colour stepped by one in enum order, wrapping after
            // the third.
            var stepped = (ColorType)(((int)before[Vector2Int.zero] + 1) % 3);
            var inBox = before.Keys.Where(cell => Math.Abs(cell.x) <= 1 && Math.Abs(cell.y) <= 1);
            Assert.All(inBox, cell => Assert.Equal(stepped, Board()[cell]));
            Assert.Equal("1", Text("StepText"));
        }

        [Fact]
        public void RunsOfFourInARowOrAColumnGoWhileShorterOrBrokenRunsStay()
        {
            // In cells the top row is y = 1 and columns start at x = -3: the reds from -3 to 0 at
            // y = 1 and the greens at x = 2 from y = 1 down to -2 are runs of four, while the
            // three blues and the broken bottom row stay.
            StartLevels(Level(
                "RRRR.G",
                ".....G",
                "BBB..G",
                "RRGRRG"));
            string output = Output(() =>
            {
                EventMgr.Inst.Dispatch(EventEnum.DetectGridEliminate, Vector2Int.zero);
                Wait(1.5f);
            });

            var expected = new[] { (-3, -1), (-2, -1), (-1, -1), (-3, -2), (-2, -2), (-1, -2), (0, -2), (1, -2) };
            Assert.Equal(expected.Select(c => new Vector2Int(c.Item1, c.Item2)).OrderBy(c => c.ToString()), Board().Keys.OrderBy(c => c.ToString()));
            // The 24 cells of the texture less the 8 cubes left give 16 empty; each of the 8
            // removed cubes plays both die sounds and one particle of its colour.
            Assert.Equal(16, Find("Grid").GetVar<int>("emptyGridCount"));
            Assert.Equal(8, output.Split("[sound] CubeDieBegin plays once").Length - 1);
            Assert.Equal(8, output.Split("[sound] CubeDie plays once").Length - 1);
            Assert.Equal(4, output.Split("[particle] RedParticle plays").Length - 1);
            Assert.Equal(4, output.Split("[particle] GreenParticle plays").Length - 1);
        }

        [Fact]
        public void AClickRecoloursTheThreeByThreeBoxOnly()
        {
            StartLevels(Level(
                "G.B.G",
                ".B.B.",
                "B.R.B",
                ".B.B.",
                "G.B.G"));
            var before = Board();

            // Only the centre red and its four diagonal blues fall in the box, and all turn green;
            // the corner greens and the outer blues keep their colours.
            Click(0, 0);

            var after = Board();
            foreach (var cell in before.Keys)
            {
                bool inBox = Math.Abs(cell.x) <= 1 && Math.Abs(cell.y) <= 1;
                Assert.Equal(inBox ? ColorType.Green : before[cell], after[cell]);
            }
        }

        [Fact]
        public void AtZeroStepsFiveMoreCubesComeTheStepsRefillAndTheRoundAdvances()
        {
            Load("GameScene");
            Do("press Survival");
            Wait(1);
            int destroyed = 0;
            Action<GameObject> count = cube => destroyed++;
            EventMgr.Inst.Register(EventEnum.CubeDestroy, count);

            for (int click = 0; click < 2; click++)
            {
                Vector2Int cell = Board().Keys.First();
                Click(cell.x + 0.5f, cell.y + 0.5f);
                Wait(0.1f);
                // Each click costs one step, so the label reads 1 and then 0; after zero the steps
                // refill to 2 and round 2 begins, and the 10 counted cubes are the two batches of
                // five, whether still on the board or removed.
                Assert.Equal((1 - click).ToString(), Text("StepText"));
                Wait(1.5f);
            }
            Wait(1.5f);
            EventMgr.Inst.Unregister(EventEnum.CubeDestroy, count);

            Assert.Equal("2", Text("StepText"));
            Assert.Equal(2, GG.round);
            Assert.Equal(10, Board().Count + destroyed);
        }

        [Fact]
        public void WhenABatchFindsNoEmptyCellTheGameStopsAndTheStartPageComesBack()
        {
            Load("GameScene");
            // Shrinking the grid to 3 by 2 leaves six cells, so once the second click uses the
            // last step the next batch of five can't find room and the game stops, emptying the
            // board.
            Find("Grid").Dispatch("resizeGrid", 3, 2);
            Do("press Survival");
            Wait(1);
            Assert.Equal(5, Board().Count);
            Click(0, 0.5f);
            Wait(1);
            Click(0, 0.5f);
            Wait(2);

            Assert.Equal(0, Find("Cubes").transform.childCount);
            Assert.Equal(6, Find("Grid").GetVar<int>("emptyGridCount"));
            Assert.True(Find("UIPageLogin").activeSelf);
            Assert.Equal(1, Find<CanvasGroup>("StartPanel").alpha);
            Assert.False(Find("SurvivalMode").activeSelf);
        }
    }
}
