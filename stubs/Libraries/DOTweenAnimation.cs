// Small working replacement for DOTween's DOTweenAnimation component: only what src/ calls. It holds
// its id and its tween, which plays for its duration when asked by that id.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id;
        public float duration = 1f;
        public bool isPlaying;
        private float m_elapsed;

        public void DOPlayById(string id)
        {
            if (id != this.id) return;
            isPlaying = true;
            m_elapsed = 0f;
        }

        private void Update()
        {
            if (!isPlaying) return;
            m_elapsed += Time.deltaTime;
            isPlaying = m_elapsed < duration;
        }
    }
}
