// Stand-in for DOTween Pro's DOTweenAnimation (not served by any registry): no renderer and no timing,
// it only keeps where its tween stands, at its end or at its start.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool hasOnComplete;
        public bool atEnd;

        public void DOPlayForward()
        {
            atEnd = true;
        }

        public void DOPlayBackwards()
        {
            atEnd = false;
        }

        public void DORestart(bool fromHere)
        {
            // fromHere is ignored, where DOTween restarts from the current state when it is true.
            atEnd = false;
        }
    }
}
