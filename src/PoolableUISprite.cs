/*
 * Restores the sprite's Awake-time scale each time the object is reused from the pool.
 */
using UnityEngine;

public class PoolableUISprite : PTPoolable
{
    private Vector3 m_vOriginalScale;

    void Awake()
    {
        m_vOriginalScale = this.transform.localScale;
    }
    public override void OnAllocFromPool()
    {
        this.transform.localScale = m_vOriginalScale;
    }
    public override void OnReturnToPool()
    {
    }
}
