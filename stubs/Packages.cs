// Stand-ins for the tween (DOTween), vehicle (RCC) and waypoint (SWS) packages, not the game's code:
// plain components holding what the scripts set.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DORestart(bool fromHere = false) => Debug.Log(name + ": tween restart");
    }
}

namespace SWS
{
    public class bezierMove : MonoBehaviour
    {
    }
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public float TPSDistance, TPSHeight;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float minEngineSoundVolume, maxEngineSoundVolume;
}
