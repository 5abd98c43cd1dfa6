// Stand-in for DOTween's DOTweenAnimation: not the tween engine. A tween animates nothing; it only runs
// for its duration, a frame at a time, and then invokes onComplete.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = string.Empty;
        public float duration = 1f;
        public UnityEvent onComplete = new UnityEvent();

        float elapsed;

        public bool isPlaying { get; private set; }

        /// <summary>Plays this tween; a finished one starts again from its start.</summary>
        public void DOPlay()
        {
            if (elapsed >= duration) elapsed = 0f;
            isPlaying = true;
        }

        public void DOPlayById(string id)
        {
            foreach (var tween in GetComponents<DOTweenAnimation>())
                if (tween.id == id) tween.DOPlay();
        }

        public void DOPause() { isPlaying = false; }

        public void DORewind()
        {
            elapsed = 0f;
            isPlaying = false;
        }

        void Update()
        {
            if (!isPlaying) return;
            elapsed += Time.deltaTime;
            if (elapsed < duration) return;
            isPlaying = false;
            onComplete.Invoke();
        }
    }
}
