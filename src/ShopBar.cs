using UnityEngine;

public class ShopBar : MonoBehaviour 
{
	public GameObject	m_SpecialAgentBar;
	public GameObject	m_AttachTo;
	public UITweener	m_Tweener;
	
	private bool m_bShow=false;

	void Start () 
	{
	}

	void Update()
	{
        if (m_SpecialAgentBar != null)
        {
            //the special agent bar is hidden for special agents.
            if (GameData.GetInstance().IsSpecialAgent() == true)
            {
                NGUITools.SetActive(m_SpecialAgentBar, false);
            }
            else
            {
                NGUITools.SetActive(m_SpecialAgentBar, true);
            }
        }

		if ( m_bShow==false && m_Tweener.enabled==false)
		{
			NGUITools.SetActive(gameObject, false);
		}
		//on every update, we move this object to a specified hierarchy object
		transform.localPosition =  m_AttachTo.transform.localPosition;
		

	}
	public void Show(bool bShow)
	{
		if(bShow == true)
		{
			NGUITools.SetActive(gameObject, true);
		}
		m_bShow=bShow;
		m_Tweener.Play(bShow);
		Update ();
	}
}
