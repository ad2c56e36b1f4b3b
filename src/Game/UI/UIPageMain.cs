/*
 * Main in-game page that shows the survival or level-mode panel matching GG.gameMode on GameStart
 * and hides both on GameStop. It copies GG.stepOnRound into a text on StepOnRoundUpdated and
 * forwards PlayLevelModeAnimation, with its callback, to the level-mode object.
 */
using Landador.Event;
using TMPro;
using UnityEngine;

namespace Landador.Game.UI
{
    public class UIPageMain : MonoBehaviour
    {
        public GameObject levelMode;
        public LevelModeObject levelModeObject;
        public GameObject survivalMode;
        public TextMeshProUGUI stepOnRound;

        private void Awake()
        {
            // Both panels stay hidden until a GameStart event selects one of them.
            survivalMode.SetActive(false);
            levelMode.SetActive(false);
        }

        private void Start()
        {
            EventMgr.Inst.Register(EventEnum.GameStart, OnGameStart);
            EventMgr.Inst.Register(EventEnum.GameStop, OnGameStop);
            EventMgr.Inst.Register(EventEnum.StepOnRoundUpdated, OnStepOnRoundUpdated);
            // Registered with the Action argument type so that the dispatched callback reaches
            // OnPlayLevelModeAnimation; the matching Unregister uses the same type argument and
            // method.
            EventMgr.Inst.Register<System.Action>(EventEnum.PlayLevelModeAnimation, levelModeObject.OnPlayLevelModeAnimation);
        }

        private void OnDestroy()
        {
            EventMgr.Inst.Unregister(EventEnum.GameStart, OnGameStart);
            EventMgr.Inst.Unregister(EventEnum.GameStop, OnGameStop);
            EventMgr.Inst.Unregister(EventEnum.StepOnRoundUpdated, OnStepOnRoundUpdated);
            EventMgr.Inst.Unregister<System.Action>(EventEnum.PlayLevelModeAnimation, levelModeObject.OnPlayLevelModeAnimation);
        }

        private void OnGameStart()
        {
            survivalMode.SetActive(GG.gameMode == GameModeType.Survival);
            levelMode.SetActive(GG.gameMode == GameModeType.Level);
        }

        private void OnGameStop()
        {
            survivalMode.SetActive(false);
            levelMode.SetActive(false);
        }

        private void OnStepOnRoundUpdated()
        {
            stepOnRound.text = GG.stepOnRound.ToString();
        }
    }
}
