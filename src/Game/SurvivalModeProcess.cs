/*
 * Runs survival mode as a GameProcess in which each player interaction spends one step. Once the
 * round's steps reach zero, the next tick spawns a batch of cubes on the grid, refills the steps
 * and advances the round. Counters are mirrored into GG and announced by event so the UI and input
 * code can react. The process ends when a spawn pass finds no empty cell.
 */
using System.Collections.Generic;
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public class SurvivalModeProcess : GameProcess
    {
        private readonly int targetStepOnRound;
        private readonly int createGridOnRound;
        private int round;
        private int nextStep;
        private bool noEmptyGrid;

        public SurvivalModeProcess(int targetStepOnRound, int createGridOnRound)
        {
            this.targetStepOnRound = targetStepOnRound;
            this.createGridOnRound = createGridOnRound;
        }

        protected override void OnInit()
        {
            EventMgr.Inst.Register(EventEnum.PlayerInteract, OnPlayerInteract);
            ResetRound();
            ResetStep();
            noEmptyGrid = false;
            CreateMoreCubes();
        }

        protected override void OnRelease()
        {
            EventMgr.Inst.Unregister(EventEnum.PlayerInteract, OnPlayerInteract);
        }

        /// <summary>
        /// Registered for PlayerInteract in OnInit and removed again in OnRelease.
        /// </summary>
        private void OnPlayerInteract()
        {
            LessStep();
        }

        /// <summary>
        /// 动画播放时不计算GameProcess。
        /// </summary>
        protected override void OnTick()
        {
            if (GG.isAnimation)
                return;

            // With targetStepOnRound 3, three interactions take nextStep from 3 to 0, and the next
            // tick spawns cubes, resets it to 3 and moves on to round 2. Ticks during animations
            // return early, so the spawn waits until the animations finish.
            if (nextStep == 0)
            {
                CreateMoreCubes();
                ResetStep();
                AddRound();
            }
        }

        private void ResetRound()
        {
            round = 1;
            GG.round = round;
            EventMgr.Inst.Dispatch(EventEnum.RoundUpdated);
        }

        private void AddRound()
        {
            round += 1;
            GG.round = round;
            EventMgr.Inst.Dispatch(EventEnum.RoundUpdated);
        }

        private void ResetStep()
        {
            nextStep = targetStepOnRound;
            GG.stepOnRound = nextStep;
            EventMgr.Inst.Dispatch(EventEnum.StepOnRoundUpdated);
        }

        private void LessStep()
        {
            nextStep -= 1;
            GG.stepOnRound = nextStep;
            noEmptyGrid = gridActor.GetVar<int>("emptyGridCount") == 0;
            EventMgr.Inst.Dispatch(EventEnum.StepOnRoundUpdated);
        }

        private void CreateMoreCubes()
        {
            var eliminateCubes = new Queue<Vector2Int>();

            // Stops early once no empty cell is left, so fewer than createGridOnRound cubes may be
            // placed.
            for (int i = 0; i < createGridOnRound; i++)
            {
                noEmptyGrid = gridActor.GetVar<int>("emptyGridCount") == 0;
                if (noEmptyGrid)
                    break;

                // On an empty grid the first cube goes to cell (0,0); later cubes use the cell the
                // grid actor returns for randomEmptyGridByConnect.
                var targetGrid = gridActor.GetVar<int>("occupiedGridCount") > 0
                    ? gridActor.GetResult<Vector2Int>("randomEmptyGridByConnect")
                    : Vector2Int.zero;
                var cubeWorldPos = gridActor.GetResult<Vector2>("gridToPoint", targetGrid);
                GameObject cubeObj = GameObject.Instantiate(cubePrefab, cubeWorldPos, Quaternion.identity, cubeParent);
                cubeObj.SetActive(true);
                cubeObj.Dispatch("randomColor");
                gridActor.Dispatch("occupyGrid", targetGrid, cubeObj);
                cubeObj.Dispatch("setOccupied", targetGrid);
                eliminateCubes.Enqueue(targetGrid);
            }

            // Elimination checks are dispatched only after the whole batch is placed, in placement
            // order.
            while (eliminateCubes.Count > 0)
            {
                var eliminatePos = eliminateCubes.Dequeue();
                EventMgr.Inst.Dispatch(EventEnum.DetectGridEliminate, eliminatePos);
            }

            // The flag holds the check made at the start of the last loop pass, before that pass
            // placed its cube. A batch whose final cube fills the last cell leaves it false, so
            // play continues until a later pass finds the grid full.
            if (noEmptyGrid)
                ProcessOver();
        }
    }
}
