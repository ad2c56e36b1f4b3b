/*
 * Owns the current round and ticks the running game process from Update while a game is on.
 * StartGame and StopGame events start or end a process chosen by mode. Starting creates a
 * SurvivalModeProcess or LevelModeProcess, injects the grid actor, cube prefab and cube parent
 * into it, initializes it, and then announces GameStart. Stopping deletes all cubes, resets the
 * grid, announces GameStop and releases the process. A start request while a game is running stops
 * the old game first.
 */
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public class GameControl : MonoBehaviour
    {
        // 格子对应的方块Prefab
        public GameObject gridActor;
        public GameObject cubePrefab;
        public Transform cubeParent;


        [Header("生存模式参数")]
        public int targetStepOnRound = 2;
        public int createGridOnRound = 5;

        [Header("关卡模式参数")]
        public Texture2D[] levelConfigTextures;

        bool gameStarted = false;
        private GameProcess gameProcess;
        private GameModeType gameModeType;


        #region Mono生命周期

        private void Awake()
        {
            // The prefab is kept inactive so the copies made from it start inactive;
            // LevelModeProcess activates each cube it creates.
            cubePrefab.SetActive(false);
        }

        private void Update()
        {
            if (gameStarted)
            {
                gameProcess.Tick();
            }
        }
        #endregion

        private void Start()
        {
            EventMgr.Inst.Register<GameModeType>(EventEnum.StartGame, OnStartGame);
            EventMgr.Inst.Register(EventEnum.StopGame, OnStopGame);
        }


        private void OnDestroy()
        {
            EventMgr.Inst.Unregister<GameModeType>(EventEnum.StartGame, OnStartGame);
            EventMgr.Inst.Unregister(EventEnum.StopGame, OnStopGame);
        }

        private void OnStartGame(GameModeType gameMode)
        {
            // Restarting goes through StopGame so the old process is released and the board is
            // cleared before the new process is built.
            if (gameStarted)
            {
                StopGame();
            }
            StartGame(gameMode);
        }

        private void OnStopGame()
        {
            if (gameStarted)
            {
                StopGame();
            }
        }

        private void StartGame(GameModeType gameMode)
        {
            gameStarted = true;
            gameModeType = gameMode;
            GG.gameMode = gameMode;
            gameProcess = CreateGameProcess(gameMode);
            gameProcess.Init();
            EventMgr.Inst.Dispatch(EventEnum.GameStart);
        }

        private void StopGame()
        {
            EngineUtil.DeleteAllChild(cubeParent);
            // 重置格子
            gridActor.Dispatch("resetGridStatus");
            // gameStarted is cleared before GameStop is dispatched, so a StopGame event raised
            // while handling it finds no running game and does nothing.
            gameStarted = false;
            EventMgr.Inst.Dispatch(EventEnum.GameStop);
            gameProcess.Release();
            gameProcess = null;
        }

        private GameProcess CreateGameProcess(GameModeType gameModeType)
        {
            GameProcess process = null;
            switch(gameModeType)
            {
                case GameModeType.Survival:
                    process = new SurvivalModeProcess(targetStepOnRound, createGridOnRound);
                    break;
                case GameModeType.Level:
                    process = new LevelModeProcess(levelConfigTextures);
                    break;
                default:
                    return null;

            }
            // Each created process gets these scene references before Init, because
            // LevelModeProcess's OnInit already uses the grid actor and cube parent.
            process.Inject(gridActor, cubePrefab, cubeParent);
            return process;
        }
    }
}
