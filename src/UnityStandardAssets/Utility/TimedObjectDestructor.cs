/*
 * Destroys its GameObject m_TimeOut seconds after Awake by invoking DestroyNow. When
 * m_DetachChildren is set, the children are unparented first so they survive.
 */
namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : UnityEngine.MonoBehaviour
    {

        private void Awake()
        {
            Invoke ("DestroyNow", m_TimeOut);
        }
        private void DestroyNow()
        {
            if (m_DetachChildren) {
                transform.DetachChildren ();
            }
            DestroyObject (gameObject);
        }
        [UnityEngine.SerializeField] private bool m_DetachChildren;
        [UnityEngine.SerializeField] private float m_TimeOut = 1.0f;
    }
}
