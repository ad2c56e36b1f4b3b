/*
 * Runs level mode by building each level from a texture and advancing when the board is cleared.
 * Init starts at level 0 and requests the level-mode animation, passing OnLoad as the callback
 * that builds the level. Building a level clears cubes, resizes the grid to the texture size, and
 * places a red, green or blue cube for each opaque pixel of that colour. Once a level is loaded,
 * each tick checks the cube parent; when it has no children, the process moves to the next level
 * or, after the last texture, ends the game. Reloading the current level rebuilds it directly,
 * without the animation.
 */
using UnityEngine;
using Landador.Event;
using System;

namespace Landador.Game
{
    public class LevelModeProcess : GameProcess
    {
        Texture2D[] levelConfigTextures;
        int index = 0;
        /// <summary>
        /// False from the start of a load until LoadLevel finishes, so ticks during the animation
        /// do not treat the empty board as a cleared level.
        /// </summary>
        bool isLoaded = false;

        public LevelModeProcess(Texture2D[] levelConfigTextures)
        {
            this.levelConfigTextures = levelConfigTextures;
        }

        protected override void OnInit()
        {
            index = 0;
            GG.levelIndex = index;
            StartLoad();
            EventMgr.Inst.Register(EventEnum.ReloadCurrentLevel, OnReloadCurrentLevel);
        }

        protected override void OnRelease()
        {
            EventMgr.Inst.Unregister(EventEnum.ReloadCurrentLevel, OnReloadCurrentLevel);
        }

        private void OnReloadCurrentLevel()
        {
            LoadLevel();
        }

        protected override void OnTick()
        {
            if (!isLoaded)
                return;
            // A level counts as cleared once no cube children remain under the parent.
            if (cubeParent.childCount > 0)
                return;
            index++;
            GG.levelIndex = index;
            // index has already moved past the level just cleared; for example, with 3 textures,
            // clearing level 2 makes index 3 and ends the game.
            if (index >= levelConfigTextures.Length)
            {
                ProcessOver();
                return;
            }
            StartLoad();
        }

        private void StartLoad()
        {
            isLoaded = false;
            EngineUtil.DeleteAllChild(cubeParent);
            gridActor.Dispatch("resetGridStatus");
            // The board is emptied now, but building is deferred until a PlayLevelModeAnimation
            // listener calls OnLoad.
            EventMgr.Inst.Dispatch(EventEnum.PlayLevelModeAnimation, (Action)OnLoad);
        }

        private void OnLoad()
        {
            LoadLevel();
        }

        private void LoadLevel()
        {
            isLoaded = false;
            EngineUtil.DeleteAllChild(cubeParent);
            gridActor.Dispatch("resetGridStatus");
            // Covers a reload after the last level, when index equals the texture count.
            if (index >= levelConfigTextures.Length)
            {
                ProcessOver();
                return;
            }
            Texture2D levelConfig = levelConfigTextures[index];
            int width = levelConfig.width;
            int height = levelConfig.height;
            gridActor.Dispatch("resizeGrid", width, height);

            // Texture pixel (i, j) maps to cell (i - width/2, j - height/2), which matches the
            // cells Grid builds after resizeGrid; for example, an 8 by 6 texture puts pixel (0, 0)
            // at cell (-4, -3).
            int xMin = (width / 2) * -1;
            int yMin = (height / 2) * -1;

            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    Color pixelColor = levelConfig.GetPixel(i,j); // 获取像素颜色
                    // Pixels with alpha 0.5 or less are empty cells; opaque pixels that pass none
                    // of the colour tests below are skipped too.
                    if (pixelColor.a <= 0.5f)
                    {
                        continue;
                    }
                    Vector2Int grid = new Vector2Int(xMin + i, yMin + j);
                    if (IsRed(pixelColor))
                    {
                        CreateCube(grid, ColorType.Red);
                    }
                    else if (IsGreen(pixelColor))
                    {
                        CreateCube(grid, ColorType.Green);
                    }
                    else if (IsBlue(pixelColor))
                    {
                        CreateCube(grid, ColorType.Blue);
                    }
                }
            }

            isLoaded = true;
        }

        // 判断是否为红色（RGB中红色通道值大于阈值，绿色、蓝色通道低于阈值）
        bool IsRed(Color color)
        {
            return color.r > 0.5f && color.g < 0.5f && color.b < 0.5f;
        }

        // 判断是否为绿色（RGB中绿色通道值大于阈值，红色、蓝色通道低于阈值）
        bool IsGreen(Color color)
        {
            return color.r < 0.5f && color.g > 0.5f && color.b < 0.5f;
        }

        // 判断是否为蓝色（RGB中蓝色通道值大于阈值，红色、绿色通道低于阈值）
        bool IsBlue(Color color)
        {
            return color.r < 0.5f && color.g < 0.5f && color.b > 0.5f;
        }
        private void CreateCube(Vector2Int grid, ColorType colorType)
        {
            // The position comes from the grid so the cube sits on the cell's centre. The grid is
            // told the cell is occupied and the cube is told its cell, so both sides record the
            // same cell.
            var worldPos = gridActor.GetResult<Vector2>("gridToPoint", grid);
            GameObject newCube = GameObject.Instantiate(cubePrefab, worldPos, Quaternion.identity, cubeParent);

            newCube.SetActive(true);
            newCube.Dispatch("initColor", colorType);

            // 占用格子
            gridActor.Dispatch("occupyGrid", grid, newCube);
            newCube.Dispatch("setOccupied", grid);
        }
    }
}
