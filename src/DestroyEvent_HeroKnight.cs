using UnityEngine;

// Used for destroying objects like arrows or coins
public class DestroyEvent_HeroKnight : MonoBehaviour
{
    /// <summary>
    /// Removes the whole GameObject, not only this component, at the end of the frame.
    /// </summary>
    public void destroyEvent()
    {
        Destroy(gameObject);
    }
}
