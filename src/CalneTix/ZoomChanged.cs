/*
 * A UnityEvent with two int arguments, serializable for wiring in the Inspector.
 */
using UnityEngine.Events;

namespace CalneTix
{
    [System.Serializable]
    public class ZoomChanged : UnityEvent<int, int>
    {
        
    }
}
