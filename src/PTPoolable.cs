/*
 * Unity component base class that stores a reference to its PTPool and offers empty virtual hooks
 * for subclasses to override.
 */
using UnityEngine;

public class PTPoolable : MonoBehaviour
{
    protected PTPool m_Pool;

    public void SetPool(PTPool p)
    {
        m_Pool = p;
    }
    
    public PTPool GetPool()
    {
        return m_Pool;
    }
    
    public virtual void OnAllocFromPool()
    {
    }
    
    public virtual void OnReturnToPool()
    {
    }
}
