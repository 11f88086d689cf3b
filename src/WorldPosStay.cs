/*
 * Pins the object to its world position at Start by restoring that position every frame, so moving
 * its parent does not carry it along.
 */
using UnityEngine;

public class WorldPosStay : MonoBehaviour
{
    private Vector3 m_RegionPos;
    private Transform m_Trans;
    void Start()
    {
        m_Trans = this.transform;
        m_RegionPos = m_Trans.position;
    }
    void Update()
    {
        m_Trans.position = m_RegionPos;
    }
}
