/*
 * Starts the assigned background music clip through the sound manager when the object starts.
 */
using Landador.Sound;
using UnityEngine;

namespace Landador.Game
{
    public class PlayBGMOnStart : MonoBehaviour
    {
        public AudioClip bgmClip;

        void Start()
        {
            SoundMgr.Inst.PlayBgm(bgmClip, 1f, 0f, 0f);
        }
    }

}
