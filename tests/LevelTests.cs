/*
 * Runs level mode end to end through the Play helpers: each test builds level textures, starts
 * GameScene on them, clicks cells and compares the board, read back as a cell-to-colour map, with
 * what the level should hold.
 */
using System.Collections.Generic;
using Landador.Game;
using UnityEngine;
using Xunit;

namespace Landador.Tests
{
    public class LevelTests : Play
    {
        /// <summary>
        /// Clears the level "RGBR": the left end steps to green with its neighbour, then the right.
        /// </summary>
        private static void ClearRgbr()
        {
            // Click turns world -1.5 into pixel 650, the middle of cell -2; its 3-by-3 box reaches
            // cell -1 only, and the later click at 1.5 covers cells 0 and 1, so the row ends as
            // four greens.
            Click(-1.5f, 0);
            Wait(1);
            Click(1.5f, 0);
            Wait(2.5f);
        }

        [Fact]
        public void LevelsLoadFromTexturesClearByClicksAndTheGameEndsAfterTheLast()
        {
            StartLevels(Level("RGBR"), Level("RGBR"));
            Assert.Equal("Level 1", Text("LevelText"));
            Assert.True(Find("LevelMode").activeSelf);
            Assert.False(Find("SurvivalMode").activeSelf);
            // A 4-wide, 1-high texture puts column c at cell (c - 2, 0), so "RGBR" fills cells -2
            // to 1.
            var level = new Dictionary<Vector2Int, ColorType>
            {
                [new Vector2Int(-2, 0)] = ColorType.Red,
                [new Vector2Int(-1, 0)] = ColorType.Green,
                [new Vector2Int(0, 0)] = ColorType.Blue,
                [new Vector2Int(1, 0)] = ColorType.Red,
            };
            Assert.Equal(level, Board());

            ClearRgbr();
            Assert.Equal("Level 2", Text("LevelText"));
            Assert.Equal(level, Board());

            ClearRgbr();
            // Clearing the last level ends the game: the board empties and the start page replaces
            // the level UI.
            Assert.Empty(Board());
            Assert.True(Find("UIPageLogin").activeSelf);
            Assert.False(Find("LevelMode").activeSelf);
        }

        [Fact]
        public void TheLevelLabelReplacesItsWholeNumberPastNine()
        {
            var levels = new Texture2D[11];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = Level("RGBR");
            }
            StartLevels(levels);
            for (int i = 0; i < 10; i++)
            {
                ClearRgbr();
            }
            Assert.Equal("Level 11", Text("LevelText"));
        }

        [Fact]
        public void OnlyOpaqueClearlyRedGreenOrBluePixelsGiveCubesCountedFromTheBottomLeft()
        {
            // Texture rows count from the bottom and this 2-by-2 puts pixel (x, y) at cell (x - 1,
            // y - 1), so the top-left R is (-1, 0) and the bottom-right g, at alpha 0.6, is (0,
            // -1); h at alpha 0.5 and the yellow y give no cube.
            StartLevels(Level(
                "Rh",
                "yg"));

            var expected = new Dictionary<Vector2Int, ColorType>
            {
                [new Vector2Int(-1, 0)] = ColorType.Red,
                [new Vector2Int(0, -1)] = ColorType.Green,
            };
            Assert.Equal(expected, Board());
        }

        [Fact]
        public void RetryFadesToBlackAndReloadsTheLevelAsItWasAtItsStart()
        {
            StartLevels(Level("RGBR"));
            var start = Board();
            Click(-1.5f, 0);
            Wait(1);
            Assert.Equal(ColorType.Green, Board()[new Vector2Int(-2, 0)]);

            Do("press Retry");
            Wait(0.2f);
            // Retry fades a black overlay in: 0.2 seconds after the press its alpha is between 0.3
            // and 0.9, and 1.2 seconds later the board is back to its start and the overlay is
            // off.
            Assert.True(Find("Black").activeSelf);
            Assert.InRange(Find<UnityEngine.UI.Image>("Black").color.a, 0.3f, 0.9f);
            Wait(1.2f);

            Assert.Equal(start, Board());
            Assert.False(Find("Black").activeSelf);
        }
    }
}
