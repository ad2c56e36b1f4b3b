/*
 * Spawns a particle effect where a cube is destroyed. The CubeDestroy event passes the cube, its
 * colorType variable picks the particle template by enum value, and an active copy is instantiated
 * at the cube's position.
 */
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public class EffectControl : MonoBehaviour
    {
        public ParticleSystem[] colorTypeToParticle;

        void Start()
        {
            EventMgr.Inst.Register<GameObject>(EventEnum.CubeDestroy, OnCubeDestroy);
        }

        private void OnDestroy()
        {
            EventMgr.Inst.Unregister<GameObject>(EventEnum.CubeDestroy, OnCubeDestroy);
        }

        private void OnCubeDestroy(GameObject actor)
        {
            Vector3 pos = actor.transform.position;
            var colorType = actor.GetVar<ColorType>("colorType");
            PlayEffect(colorType, pos);
        }

        public void PlayEffect(ColorType colorType, Vector3 position)
        {
            int index = (int)colorType;
            // Enum values past the end of the array are ignored, so a colour with no entry spawns
            // nothing.
            if (colorTypeToParticle.Length <= index)
            {
                return;
            }
            var particle = Instantiate(colorTypeToParticle[index].gameObject, position, Quaternion.identity);
            particle.SetActive(true);
        }
    }
}
