// Stand-in for the HOTween plug-in: the hidden component whose Update moves the tweens on scaled time.
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal sealed class HOTweenRunner : MonoBehaviour
    {
        void Update() { HOTween.Update(Time.deltaTime); }
    }
}
