using UnityEngine;

// This script is used for sensing when HeroKnight is touching the ground / can wall jump
public class Sensor_HeroKnight : MonoBehaviour {
    /// <summary>
    /// Number of trigger colliders currently overlapping this sensor.
    /// </summary>
    private int m_ColCount = 0;
    private float m_DisableTimer;

    /// <summary>
    /// The count restarts at zero when the sensor is enabled again.
    /// </summary>
    private void OnEnable()
    {
        m_ColCount = 0;
    }

    public bool State()
    {
        // While a Disable timer is still running, report no contact whatever the count is.
        if (m_DisableTimer > 0)
        {
            return false;
        }
        return m_ColCount > 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        m_ColCount++;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        m_ColCount--;
    }

    void Update ()
    {
        m_DisableTimer -= Time.deltaTime;
    }

    public void Disable(float duration)
    {
        m_DisableTimer = duration;
    }
}
