/*
 * Test behaviour that, on each T key press, places a copy of a hidden template cube on the grid
 * actor. It uses cell (0,0) for the first cube and a grid-chosen empty cell afterwards, then marks
 * that cell as occupied on both the grid and the cube.
 */
using UnityEngine;

namespace Landador.Game.Test
{
    public class GridTest : MonoBehaviour
    {
        public GameObject gridActor;
        public GameObject cubeTest;

        private void Awake()
        {
            cubeTest.SetActive(false);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                var targetGrid = gridActor.GetVar<int>("occupiedGridCount") > 0 
                    ? gridActor.GetResult<Vector2Int>("randomEmptyGridByConnect")
                    : Vector2Int.zero;
                var cubeWorldPos = gridActor.GetResult<Vector2>("gridToPoint", targetGrid);
                GameObject cubeObj = GameObject.Instantiate(cubeTest, cubeWorldPos, Quaternion.identity);
                gridActor.Dispatch("occupyGrid", targetGrid, cubeObj);
                cubeObj.Dispatch("setOccupied", targetGrid);
                cubeObj.SetActive(true);
            }
        }
    }
}
