/*
 * Picks a world-space throw target from the pointer position and spawns a grenade thrown at it.
 * UpdateTarget projects each active shootable's renderer bounds to a screen rectangle. A rectangle
 * containing the pointer wins, and the nearest to the camera wins among several. Failing that, the
 * closest rectangle within a screen-scaled pixel limit wins. With no candidate it aims at a point
 * on the ground plane ahead along the pointer ray. ThrowGrenade runs that selection and launches a
 * grenade from just beside the camera.
 */
using UnityEngine;

public class GrenadeAimingSystem
{
    public bool m_bHasTarget = false;
    public Vector3 m_vTarget = new Vector3();

    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Update()
    {
    }

    public void UpdateTarget()
    {
        EntityManager entMgr = Gameplay.GetInstance().GetEntityManager();
        Camera cam = Gameplay.GetInstance().GetCamera();
        
        PTShootableGameObject bestShootable = null;
        float fBestScore = float.MaxValue;
        float fBestCamScore = float.MaxValue;
        bool bHasCamPreferredShootable = false;
        
        // The pixel limit scales with screen height: 175 px at 640 px tall, about 295 px at 1080.
        float fMinPixelDistToTarget = 175.0f * Screen.height / 640.0f;
        
        Vector3 vScreenPos = Input.mousePosition;
        
        foreach (PTShootableGameObject shootable in entMgr.GetActiveShootables())
        {
            Renderer rend = shootable.GetRenderer();
            bool bAffectsCamera = shootable.AffectsCameraLook();
            
            if (rend != null && bAffectsCamera)
            {
                // The half-width of the rectangle is screenScale times the on-screen width of 0.1
                // world units at the bottom of the bounds. For example, an extent of 0.4 gives
                // screenScale 2, and if 0.1 units span 8 px, the half-width is 16 px.
                float screenScale = 5.0f * Mathf.Max(rend.bounds.extents.x, rend.bounds.extents.z);
                
                Vector3 vTargetPosInWorld = shootable.GetCenterPosInWorldCoords();
                
                Vector3 pos = vTargetPosInWorld;
                Vector3 bias = vTargetPosInWorld;
                
                pos.y = rend.bounds.center.y + rend.bounds.extents.y;
                bias.y = rend.bounds.center.y - rend.bounds.extents.y;
                
                Vector3 posBias1 = bias + cam.transform.right * 0.1f;
                
                pos = cam.WorldToScreenPoint(pos);
                bias = cam.WorldToScreenPoint(bias);
                
                Vector3 biasBias1 = cam.WorldToScreenPoint(posBias1) - bias;
                
                float screenMinTouchRadius = biasBias1.x;
                
                // Both projected points are moved to their shared screen x, so the rectangle runs
                // from the bottom of the bounds to the top and is centred horizontally.
                pos.x = bias.x = (pos.x + bias.x) * 0.5f;
                Vector2 min = new Vector2(pos.x - screenScale * screenMinTouchRadius, bias.y);
                Vector2 max = new Vector2(bias.x + screenScale * screenMinTouchRadius, pos.y);
                
                bool bOffscreen = (max.x < 0.0f || min.x > Screen.width || max.y < 0.0f || min.y > Screen.height);
                
                if (!bOffscreen)
                {
                    // Test to see if the pointer position overlaps with a target 
                    if (vScreenPos.x > min.x && vScreenPos.x < max.x &&
                        vScreenPos.y > min.y && vScreenPos.y < max.y)
                    {
                        if (bAffectsCamera || !bHasCamPreferredShootable)
                        {
                            // The hit is the nearest to the camera so far, good enough to be our target
                            if (pos.z < fBestCamScore)
                            {
                                fBestCamScore = pos.z;
                                // Setting the score to -1 stops later near misses from being
                                // scored, and a near miss never lowers fBestCamScore, so any
                                // direct hit replaces a near-miss candidate.
                                fBestScore = -1.0f;
                                bestShootable = shootable;
                            
                                bHasCamPreferredShootable |= bAffectsCamera;
                            }
                        }
                    }
                    else
                    if (fBestScore >= 0.0f)
                    {
                        // Compute the delta between the pressed position and the target rect
                        float deltax = vScreenPos.x < min.x ? min.x - vScreenPos.x : 0;
                        if (vScreenPos.x > max.x) deltax = vScreenPos.x - max.x;
                        float deltay = vScreenPos.y < min.y ? min.y - vScreenPos.y : 0;
                        if (vScreenPos.y > max.y) deltay = vScreenPos.y - max.y;
                        // This is the distance from the pointer to the nearest edge of the
                        // rectangle, taken as zero on an axis where the pointer lies within its
                        // range.
                        float dist = Mathf.Sqrt(deltax * deltax + deltay * deltay);
                        
                        // The hit was close to this one, but closer to others, keep track of it in case we don't hit the real target
                        if (dist < fBestScore && dist < fMinPixelDistToTarget)
                        {
                            if (bAffectsCamera || !bHasCamPreferredShootable)
                            {
                                fBestScore = dist;
                                bestShootable = shootable;
                            
                                bHasCamPreferredShootable |= bAffectsCamera;
                            }
                        }
                    }
                }
            }
        }

        if (bestShootable != null)
        {
            m_vTarget = bestShootable.GetCenterPosInWorldCoords();
            m_bHasTarget = true;
        }
        else
        {
            // The ray direction is flattened to horizontal, so the target keeps the camera's
            // height. Its distance grows with pointer height: 3.5 at the bottom of the screen, 15
            // at the top, and 9.25 halfway up.
            Ray ray = cam.ScreenPointToRay(vScreenPos);

            Vector3 xzrayvec = ray.direction;
            xzrayvec.y = 0.0f; xzrayvec.Normalize();
            
            float f = vScreenPos.y / Screen.height;
            m_vTarget = ray.origin + xzrayvec * Mathf.Lerp(3.5f, 15.0f, f);
            m_bHasTarget = true;
        }
    }
    
    public bool ThrowGrenade()
    {
        UpdateTarget();
        if (!m_bHasTarget) return false;
        
        Camera cam = Gameplay.GetInstance().GetCamera();
        // The spawn point is offset from the camera 0.15 to the right, 0.25 forward and 0.2 down.
        Vector3 vFrom = cam.gameObject.transform.position + cam.gameObject.transform.right * 0.15f + cam.gameObject.transform.forward * 0.25f + new Vector3(0, -0.2f, 0);
        
        GameObject grenadeGO = GlobalPrefabs.Instantiate("Grenade", vFrom, Quaternion.identity);
        Grenade grenade = grenadeGO.GetComponent<Grenade>();
        grenade.Throw(vFrom, m_vTarget);
        
        return true;
    }
}
