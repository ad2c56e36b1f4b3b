/*
 * Tracks the board's cells for an actor and removes lines of same-coloured cubes. Each cell sits
 * in exactly one of two dictionaries, empty or occupied, and occupying or releasing a cell moves
 * its GridCache between them. Resizing or resetting rebuilds all cells as empty. These operations
 * are exposed through named actor messages and results, alongside listeners for colour-step,
 * detection and release events. A colour step recolours occupied cells in a rectangle and requests
 * detection, which just sets a flag. The next tick outside an animation scans every occupied cell
 * for lines of at least eliminateCount matching colours and tells each matched cube to destroy
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    /// <summary>
    /// Per-cell record; the same instance moves between the two dictionaries, so its isOccupied and
    /// actor fields hold the cell's state.
    /// </summary>
    [Serializable]
    public class GridCache
    {
        public Vector2Int grid;
        public bool isOccupied;
        public GameObject actor;

        public GridCache(Vector2Int grid)
        {
            this.grid = grid;
            this.isOccupied = false;
            this.actor = null;
        }
    }

    public class Grid : ActorComponent
    {
        /// <summary>
        /// Cells span x from -(gridWidth/2) to gridWidth-1-(gridWidth/2). For example, width 16
        /// gives x from -8 to 7, and height 10 gives y from -5 to 4.
        /// </summary>
        public int gridWidth = 16;
        public int gridHeight = 10;
        /// <summary>
        /// Length of a same-coloured line, counting the centre cube, needed for elimination; with
        /// 4, a cube needs three matching neighbours in a row in one direction.
        /// </summary>
        public int eliminateCount = 4;

        /// <summary>
        /// Set by detection requests and consumed on a tick, so several requests before that tick
        /// lead to a single scan.
        /// </summary>
        private bool todoDetect = false;
        private Dictionary<Vector2Int, GridCache> emptyGrids = new ();
        private Dictionary<Vector2Int, GridCache> occupiedGrids = new ();
        /// <summary>
        /// Cells marked for destruction during one scan. DestroyEliminateAll and
        /// DetectFromCenterToDirection both fill it, and Contains checks keep each cell in it once.
        /// </summary>
        private Queue<Vector2Int> templateEliminateGrids = new ();

        #region 模块函数

        protected override void OnConstruct()
        {
            ResetGridStatus();
        }

        protected override void OnInit()
        {
            // The counts are read through lambdas, so each read reflects the dictionaries at that
            // moment.
            RegisterVar("occupiedGridCount", () => { return occupiedGrids.Count; });
            RegisterVar("emptyGridCount", () => { return emptyGrids.Count; });

            Register("occupyGrid", OnOccupyGrid);
            Register("releaseGrid", OnReleaseGrid);
            Register("resetGridStatus", OnResetGridStatus);
            Register("resizeGrid", OnResizeGrid);

            RegisterResult("gridToPoint", OnGridToPoint);
            RegisterResult("randomEmptyGrid", OnRandomEmptyGrid);
            RegisterResult("randomEmptyGridByConnect", OnRandomEmptyGridByConnect);


            EventMgr.Inst.Register<Vector2Int, int, int, ColorType>(EventEnum.TriggerColorStep, OnTriggerColorStep);
            EventMgr.Inst.Register<Vector2Int>(EventEnum.DetectGridEliminate, OnDetectGridEliminate);
            EventMgr.Inst.Register<Vector2Int, GameObject>(EventEnum.ReleaseGrid, OnReleaseGrid);
        }

        protected override void OnRelease()
        {
            UnregisterVar("occupiedGridCount");
            UnregisterVar("emptyGridCount");

            Unregister("occupyGrid", OnOccupyGrid);
            Unregister("releaseGrid", OnReleaseGrid);
            Unregister("resetGridStatus", OnResetGridStatus);
            Unregister("resizeGrid", OnResizeGrid);

            
            UnregisterResult("gridToPoint");
            UnregisterResult("randomEmptyGrid");
            UnregisterResult("randomEmptyGridByConnect");

            EventMgr.Inst.Unregister<Vector2Int, int, int, ColorType>(EventEnum.TriggerColorStep, OnTriggerColorStep);
            EventMgr.Inst.Unregister<Vector2Int>(EventEnum.DetectGridEliminate, OnDetectGridEliminate);
            EventMgr.Inst.Unregister<Vector2Int, GameObject>(EventEnum.ReleaseGrid, OnReleaseGrid);
        }
        #endregion

        #region 内部事件

        private void OnTriggerColorStep(Vector2Int grid, int effectWidth, int effectHeight, ColorType colorType)
        {
            Queue<Vector2Int> queue = new Queue<Vector2Int>();
            // Covers a (2*effectWidth+1) by (2*effectHeight+1) rectangle around the cell; for
            // example, width 1 and height 0 touches the cell and its left and right neighbours.
            // Empty and off-board cells fail the occupied lookup and are skipped.
            for (int x = -effectWidth; x <= effectWidth; x++)
            {
                for (int y = -effectHeight; y <= effectHeight; y++)
                {
                    Vector2Int newgrid = grid + new Vector2Int(x, y);
                    if(occupiedGrids.TryGetValue(newgrid, out GridCache cache))
                    {
                        cache.actor.Dispatch("setColor", colorType);
                        queue.Enqueue(newgrid);
                    }
                }
            }
            while (queue.Count > 0)
            {
                EventMgr.Inst.Dispatch<Vector2Int>(EventEnum.DetectGridEliminate, queue.Dequeue());
            }
        }

        private void OnDetectGridEliminate(Vector2Int grid)
        {
            todoDetect = true;
        }

        private void OnReleaseGrid(Vector2Int grid, GameObject actor)
        {
            Dispath("releaseGrid", grid, actor);
        }

        /// <summary>
        /// 人工占用格子
        /// </summary>
        /// <param name="args"></param>
        private void OnOccupyGrid(ActorParams args)
        {
            Vector2Int grid = args.Get<Vector2Int>(0);
            GameObject actor = args.Get<GameObject>(1);

            OccupyGrid(grid, actor);
        }

        /// <summary>
        /// 人工释放格子
        /// </summary>
        /// <param name="args"></param>
        private void OnReleaseGrid(ActorParams args)
        {
            Vector2Int grid = args.Get<Vector2Int>(0);
            GameObject actor = args.Get<GameObject>(1);

            // The cell is freed only if it still holds this actor, so a release from a cube that
            // no longer owns the cell leaves the current occupant in place.
            bool result = occupiedGrids.TryGetValue(grid, out GridCache cache);
            if (result && cache.actor == actor)
            {
                ReleaseGrid(grid);
            }
        }

        private void OnResetGridStatus(ActorParams args)
        {
            ResetGridStatus();
        }

        private void OnResizeGrid(ActorParams args)
        {
            // The new size must be stored before ResetGridStatus, because the reset builds cells
            // from gridWidth and gridHeight; any cubes recorded as occupying cells are forgotten.
            this.gridWidth = args.Get<int>(0);
            this.gridHeight = args.Get<int>(1);
            ResetGridStatus();
        }

        /// <summary>
        /// 格子坐标转换为世界坐标
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private object OnGridToPoint(ActorParams args)
        {
            Vector2Int grid = args.Get<Vector2Int>(0);
            // For example, with the grid at the origin, width 16 and height 10, cell (-8, -5) maps
            // to (-7.5, -4.5).
            Vector2 offset = new Vector2(WidthOffset(), HeightOffset());
            return (Vector2)grid + offset;
        }

        /// <summary>
        /// 随机空格子
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private object OnRandomEmptyGrid(ActorParams args)
        {
            return RandomEmptyGridPoint();
        }

        /// <summary>
        /// 使用格子边缘随机空格子
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private object OnRandomEmptyGridByConnect(ActorParams args)
        {
            return RandomGridPointByConnect();
        }
        #endregion

        protected override void OnTick()
        {
            // Detection waits while an animation runs; the flag stays set, so the scan happens on
            // the first tick after it ends.
            if (GG.isAnimation)
                return;
            if(todoDetect)
            {
                DestroyEliminateAll();
                todoDetect = false;
            }
        }

        #region 格子管理DA

        private void OccupyGrid(Vector2Int grid, GameObject actor)
        {
            // Occupying a cell that is not empty, including one off the board, does nothing.
            if (emptyGrids.TryGetValue(grid, out GridCache cache))
            {
                cache.isOccupied = true;
                cache.actor = actor;
                emptyGrids.Remove(grid);
                occupiedGrids.Add(grid, cache);
            }
        }

        private void ReleaseGrid(Vector2Int grid)
        {
            // Releasing a cell that is not occupied does nothing.
            if (!occupiedGrids.TryGetValue(grid, out GridCache cache))
            {
                return;
            }
            cache.isOccupied = false;
            cache.actor = null;
            occupiedGrids.Remove(grid);
            emptyGrids.Add(grid, cache);
        }

        private void ResetGridStatus()
        {
            // Both dictionaries are cleared without touching any actor, so cubes still in the
            // scene are no longer tracked.
            emptyGrids.Clear();
            occupiedGrids.Clear();

            int xMin = (gridWidth / 2) * -1;
            int yMin = (gridHeight / 2) * -1;

            // 初始化格子
            for (int x = 0; x < gridWidth; ++x)
            {
                for (int y = 0; y < gridHeight; ++y)
                {
                    Vector2Int grid = new Vector2Int(xMin + x, yMin + y);
                    emptyGrids.Add(grid, new GridCache(grid));
                }
            }
        }

        private Vector2Int RandomEmptyGridPoint()
        {
            // Picks an index uniformly among the empty cells and walks the dictionary to it. With
            // no empty cells, Range(0, 0) returns 0, the loop never runs, and Vector2Int.zero is
            // returned.
            int randomIndex = UnityEngine.Random.Range(0, emptyGrids.Count);
            int temp = 0;
            foreach (var kvp in emptyGrids)
            {
                if (temp == randomIndex)
                {
                    return kvp.Key;
                }
                ++temp;
            }
            return Vector2Int.zero;
        }

        private Vector2Int RandomGridPointByConnect()
        {
            // Collects empty cells beside occupied ones in four directions. A cell that borders
            // several occupied cells is added once per neighbour, so it is more likely to be
            // picked; for example, a gap between two cubes is listed twice.
            List<Vector2Int> occupied = new (occupiedGrids.Keys);
            List<Vector2Int> availableKeys = new List<Vector2Int>();
            foreach (var point in occupied)
            {
                if(emptyGrids.ContainsKey(point + Vector2Int.up))
                {
                    availableKeys.Add(point + Vector2Int.up);
                }
                if(emptyGrids.ContainsKey(point + Vector2Int.down))
                {
                    availableKeys.Add(point + Vector2Int.down);
                }
                if(emptyGrids.ContainsKey(point + Vector2Int.left))
                {
                    availableKeys.Add(point + Vector2Int.left);
                }
                if(emptyGrids.ContainsKey(point + Vector2Int.right))
                {
                    availableKeys.Add(point + Vector2Int.right);
                }
            }
            // With nothing occupied, or no free cell beside any cube, this falls back to any empty
            // cell.
            if(availableKeys.Count == 0)
            {
                return RandomEmptyGridPoint();
            }

            int randomIndex = UnityEngine.Random.Range(0, availableKeys.Count);
            return availableKeys[randomIndex];
        }
        #endregion

        #region 消除逻辑

        private void DestroyEliminateAll()
        {
            // Each occupied cell is tested as a line centre in four directions. The results are
            // combined with |=, which does not short-circuit, so all four checks run and each can
            // queue its matched neighbours.
            templateEliminateGrids.Clear();
            foreach (var cache in occupiedGrids.Values)
            {
                bool result = false;
                var targetColor = cache.actor.GetVar<ColorType>("colorType");
                result |= DetectFromCenterToDirection(cache.grid, Vector2Int.up, targetColor);
                result |= DetectFromCenterToDirection(cache.grid, Vector2Int.down, targetColor);
                result |= DetectFromCenterToDirection(cache.grid, Vector2Int.left, targetColor);
                result |= DetectFromCenterToDirection(cache.grid, Vector2Int.right, targetColor);

                if (result && !templateEliminateGrids.Contains(cache.grid))
                {
                    templateEliminateGrids.Enqueue(cache.grid);
                }
            }
            // 无法消除，退出
            if (0 == templateEliminateGrids.Count)
            {
                return;
            }

            // Destruction runs after the scan finishes, so every line is found against the same
            // board; a cell that is no longer occupied when dequeued is skipped.
            while(templateEliminateGrids.Count > 0)
            {
                Vector2Int grid = templateEliminateGrids.Dequeue();
                if (occupiedGrids.TryGetValue(grid, out GridCache cache))
                {
                    cache.actor.Dispatch("destroySelf");
                }
            }
        }
        
        private bool DetectFromCenterToDirection(Vector2Int start, Vector2Int dir, ColorType targetColor)
        {
            for(int i = 1; i <= Mathf.Max(gridWidth, gridHeight); ++i)
            {
                Vector2Int point = start + dir * i;
                // With eliminateCount 4, if distances 1, 2 and 3 match and distance 4 does not,
                // the first miss is at i = 4, which is not below 4. Cells 1 to 3 are then queued,
                // and the centre completes a line of four. A miss at i = 3 means only two matches,
                // so the call returns false.
                if(!occupiedGrids.TryGetValue(point, out GridCache cache) || cache.actor.GetVar<ColorType>("colorType") != targetColor)
                {
                    // 数量不足，无法消除
                    if (i < eliminateCount)
                    {
                        return false;
                    }
                    else
                    {
                        // 成功找到
                        // 注意！方向方法的起点是紧邻起点的格子
                        for (int j = 1; j < i; ++j)
                        {
                            point = start + dir * j;
                            if (!templateEliminateGrids.Contains(point))
                            {
                                templateEliminateGrids.Enqueue(point);
                            }
                        }
                        return true;
                    }
                }
            }
            // 上面的循环是基于格子大小循环的，只要大于等于就一定会满足，所以这行代码理论上永远走不到
            return false;
        }
        #endregion

        #region 辅助函数
        float WidthOffset()
        {
            // An even count has no middle cell, so a half-unit shift centres the board on the
            // transform; width 16 spans -7.5 to 7.5 and width 5 spans -2 to 2.
            return transform.position.x + (gridWidth % 2 == 0 ? 0.5f : 0.0f);
        }

        float HeightOffset()
        {
            return transform.position.y + (gridHeight % 2 == 0 ? 0.5f : 0.0f);
        }
        #endregion
    }
}
