/*
 * Sets up the invoke and sound managers and drives them from Unity's loop. Each manager is
 * constructed before either is initialized. The invoke manager ticks in Update and FixedUpdate,
 * the sound manager ticks in LateUpdate, and both are released on destroy.
 */
using Landador.Sound;
using UnityEngine;

namespace Landador.Game
{
    public class App : MonoBehaviour
    {
        private void Awake()
        {
            GG.mainCamera = Camera.main;

            InvokeMgr.Inst.Ctor();
            SoundMgr.Inst.Ctor();
            InvokeMgr.Inst.Init();
            SoundMgr.Inst.Init();
        }

        private void Update()
        {
            InvokeMgr.Inst.Tick();
        }

        private void LateUpdate()
        {
            SoundMgr.Inst.Tick();
        }

        private void FixedUpdate()
        {
            InvokeMgr.Inst.FixedUpdate();
        }

        private void OnDestroy()
        {
            InvokeMgr.Inst.Release();
            SoundMgr.Inst.Release();
        }
    }
}
