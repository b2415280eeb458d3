/*
 * Scrolls the renderer's main texture each frame by elapsed time multiplied by the U and V speeds.
 */
using UnityEngine;

public class WaterFlow : MonoBehaviour
{
    #region FIELDS
    public float m_SpeedU = 0.1f;
    public float m_SpeedV = -0.1f;
    #endregion

    #region PUBLIC
    void Update()
    {
        float OffsetU = Time.time * m_SpeedU;
        float OffsetV = Time.time * m_SpeedV;

        if (GetComponent<Renderer>())
        {
            // The offset grows with total time rather than per frame, so the speeds are in texture
            // units per second.
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(OffsetU, OffsetV);
        }
    }

    #endregion
}
