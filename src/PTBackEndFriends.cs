/*
 * Keeps the player's friends list in sync with the GameSparks backend and builds the per-scene
 * lookup that the map reads. Update sends a GetFriends event when the refresh timer lapses or
 * after RefreshFriendsList is called. The async reply in OnRecievedFriends rebuilds m_Friends with
 * the local player first, then starts avatar fetches, then builds the scene table. GetAvatarPics
 * sets m_bAwaitingAvatars, which makes Update keep polling Facebook for pictures. Score-beat marks
 * set by SetScoreBeat live on the friend objects and become popups in DisplayScoreBeatenPopups.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PTBackEndFriends
{
	private List<PTBackEndFriend> m_Friends = new List<PTBackEndFriend>();

	private DateTime m_NextFriendsListRefresh = new DateTime();
	private DateTime m_NextAvatarCheck = new DateTime();
	private DateTime m_NextAvatarRecievedCheck = new DateTime();
	/// <summary>
	/// Two-second cadence for check-only avatar polls, kept separate from the slower AvatarRequest
	/// interval that re-sends requests.
	/// </summary>
	private TimeSpan c_tsAvatarRecieveInterval = new TimeSpan(0, 0, 2);
	private Dictionary<int, PTBackEndFriendOnMap[]> m_FriendsByFurthestChallenge = new Dictionary<int, PTBackEndFriendOnMap[]>();

	private bool m_bAwaitingAvatars = false;
	private bool m_bRefreshExternalFriends = false;
	private bool m_bRefreshRequested = false;

	public PTBackEndFriends()
	{
		// All three timers start at construction time, so they are already due on any later Update
		// and a friends refresh fires at once.
		m_NextFriendsListRefresh = DateTime.Now;
		m_NextAvatarCheck = DateTime.Now;
		m_NextAvatarRecievedCheck = DateTime.Now;
	}

	public void RefreshFriendsList(bool bRefreshExternalFriends = false)
	{
		m_bRefreshRequested = true;
		m_bRefreshExternalFriends = bRefreshExternalFriends;
		// Requesting a refresh also pushes the periodic timer forward by the FriendsList interval,
		// so a manual refresh postpones the next automatic one.
		m_NextFriendsListRefresh = DateTime.Now + PTBackEnd.GetRefreshInterval(PTBackEnd.ERefreshInterval.FriendsList);
	}

	public void Update()
	{
		// When the timer lapses, RefreshFriendsList re-arms it and sets the request flag, and the
		// block below acts on that flag in the same call.
		if (DateTime.Now > m_NextFriendsListRefresh)
		{
			RefreshFriendsList(true);
		}

		if (m_bRefreshExternalFriends)
		{
			m_bRefreshExternalFriends = false;
		}

		if (m_bRefreshRequested)
		{
			bool bRefreshImpossible = false;

			if (!bRefreshImpossible)
			{
				m_bRefreshRequested = false;
				GetFriendsList();
			}
		}

		if (m_bAwaitingAvatars)
		{
			if (DateTime.Now > m_NextAvatarCheck)
			{
				// Full pass: sends requests for still-missing Facebook pictures, at most once per
				// AvatarRequest interval.
				m_NextAvatarCheck = DateTime.Now + PTBackEnd.GetRefreshInterval(PTBackEnd.ERefreshInterval.AvatarRequest);
				GetAvatarPics();
			}
			//see if we've gotten any pictures roughly every 2 seconds
			if (DateTime.Now > m_NextAvatarRecievedCheck)
			{
				m_NextAvatarRecievedCheck = DateTime.Now + c_tsAvatarRecieveInterval;
				GetAvatarPics(true);
			}
		}
	}

	public void GetFriendsList()
	{
		string facebookGUID = "";
		if (PTFacebook.IsLoggedIn())
		{
			facebookGUID = PTFacebook.GetUserId();
		}

		string gameCenterID = "";

		List<string> gameCenterFriendIDs = new List<string>();

		// Send a request to GameSparks for a friends list
		if (PTBackEnd.IsLoggedIn())
		{
			// The request is only sent while logged in, but the request flag is already cleared,
			// so nothing retries until the timer lapses or RefreshFriendsList is called again.
			GameSparks.GameSparksSender request = GameSparks.GameSparksApi.logEventRequest("GetFriends");
			request.addParameter("facebookId", facebookGUID);
			request.addParameter("gameCenterId", gameCenterID);
			request.addParameter("gameCenterFriendIds", gameCenterFriendIDs);//an array of strings
			request.addParameter("displayName", PTBackEnd.GetUserDisplayName());
			request.addParameter("progressChallenge", GameData.GetInstance().GetPlayerData().GetHighestLevelUnlocked());
			// The same +1 is applied to the local entry in OnRecievedFriends, so the server and
			// the local list hold the same level number.
			request.addParameter("progressLevel", GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1);
			request.addParameter("avatar", GameData.GetInstance().GetPlayerData().GetSelectedAvatar());

			request.sendAsync(OnRecievedFriends);
		}
	}

	public void OnRecievedFriends(IDictionary<string, object> response)
	{
		if (response.ContainsKey("error"))
		{
			return;	// keep the friends of the last answer
		}

		// Both collections are cleared only after a successful reply and are rebuilt from new
		// objects, so score-beat marks and textures on the old entries are dropped.
		m_FriendsByFurthestChallenge.Clear();
		m_Friends.Clear();

		//add me to the list first
		PTBackEndFriend currentPlayer = new PTBackEndFriend();
		currentPlayer.strUID = PTBackEnd.GetUserID();
		currentPlayer.strDisplayName = PTBackEnd.GetUserDisplayName();
		currentPlayer.strFacebookID = PTBackEnd.GetUserFacebookID();
		currentPlayer.strGameCenterID = PTBackEnd.GetUserGameCenterID();
		currentPlayer.iProgressChallenge = GameData.GetInstance().GetPlayerData().GetHighestLevelUnlocked();
		currentPlayer.iProgressLevel = GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1;
		currentPlayer.iDefaultAvatar = GameData.GetInstance().GetPlayerData().GetSelectedAvatar();
		currentPlayer.AssignDefaultAvatar();
		// The local player is always index 0 and is flagged so that the scene lookup can skip it.
		currentPlayer.bIsLocalPlayer = true;
		m_Friends.Add(currentPlayer);

		// Starts at the local player's own progress, so the scene loop covers at least that range
		// even when there are no friends.
		int furthestChallenge = currentPlayer.iProgressChallenge;

		if (response.ContainsKey("scriptData"))
		{
			IDictionary<string, object> data = (IDictionary<string, object>)response["scriptData"];
			if (data != null && data.ContainsKey("friends"))
			{
				System.Collections.IList friends = (System.Collections.IList)data["friends"];
				foreach (IDictionary<string, object> gsFriend in friends)
				{
					PTBackEndFriend f = new PTBackEndFriend();
					// Each missing key falls back to the field's initial value on the fresh
					// object.
					f.strUID = PTBackEndUtil.GetString(gsFriend, "userId", f.strUID);
					f.strDisplayName = PTBackEndUtil.GetString(gsFriend, "userName", f.strDisplayName);
					f.strFacebookID = PTBackEndUtil.GetString(gsFriend, "facebookId", f.strFacebookID);
					f.strGameCenterID = PTBackEndUtil.GetString(gsFriend, "gameCenterId", f.strGameCenterID);
					f.iProgressChallenge = PTBackEndUtil.GetInt(gsFriend, "progressChallenge", f.iProgressChallenge);
					f.iProgressLevel = PTBackEndUtil.GetInt(gsFriend, "progressLevel", f.iProgressLevel);
					f.iDefaultAvatar = PTBackEndUtil.GetInt(gsFriend, "avatar", f.iDefaultAvatar);
					f.bIsLocalPlayer = false;
					f.AssignDefaultAvatar();
					m_Friends.Add(f);

					if (f.iProgressChallenge > furthestChallenge)
					{
						furthestChallenge = f.iProgressChallenge;
					}
				}
			}
		}
		// Sets m_bAwaitingAvatars, which drives Update's polling.
		GetAvatarPics();

		// The cap bounds the scene loop, so friends beyond challenge 1000 get no lookup entry. For
		// example, with the local player at 5 and friends at 3 and 12, furthest is 12 and scenes 1
		// to 12 are scanned. Only keys 3 and 12 are stored, because the local player is excluded.
		furthestChallenge = Mathf.Min(furthestChallenge, 1000);

		//set up this lookup now, rather than do it every time the map loads
		List<PTBackEndFriendOnMap> aFriendsAtScene = new List<PTBackEndFriendOnMap>();
		for (int iScene = 1; iScene <= furthestChallenge; iScene++)
		{
			aFriendsAtScene.Clear();

			for (int j = 0, iSize = m_Friends.Count; j < iSize; j++)
			{
				//don't include ourselves in this list
				if (!m_Friends[j].bIsLocalPlayer)
				{
					if (m_Friends[j].iProgressChallenge == iScene)
					{
						aFriendsAtScene.Add(new PTBackEndFriendOnMap(m_Friends[j]));
					}
				}
			}
			// Scenes without friends get no key, so GetFriendsAtScene returns null for them rather
			// than an empty array.
			if (aFriendsAtScene.Count > 0)
			{
				// ToArray copies, so clearing the shared list for the next scene leaves the stored
				// arrays intact.
				m_FriendsByFurthestChallenge[iScene] = aFriendsAtScene.ToArray();
			}
		}
	}

	public int GetNumFriends()
	{
		return m_Friends.Count;
	}

	public List<PTBackEndFriend> GetFriends()
	{
		// Returns the live list, which is cleared and refilled on each successful refresh.
		return m_Friends;
	}

	public PTBackEndFriend GetFriendByUserID(string strUID)
	{
		// Linear search that returns the first match, or null when the ID is absent.
		for (int i = 0, iSize = m_Friends.Count; i < iSize; i++)
		{
			if (m_Friends[i].strUID == strUID)
			{
				return m_Friends[i];
			}
		}
		return null;
	}

	protected void GetAvatarPics(bool bOnlyCheckForRecieved = false)
	{
		int iMax = m_Friends.Count;
		int iNumWaiting = 0;
		for (int i = 0; i < iMax; i++)
		{
			PTBackEndFriend f = m_Friends[i];
			//if we don't already have the avatar (or it's a placeholder) we should try to get it
			if (f.texAvatar == null || f.bHasDefaultAvatar)
			{
				// Only Facebook pictures are fetched, so entries without a Facebook ID keep
				// counting as waiting below.
				if (f.strFacebookID != string.Empty && PTFacebook.IsLoggedIn())
				{
					Texture2D pic = PTFacebook.GetFriendAvatarTexture(f.strFacebookID);
					if (pic != null)
					{
						f.texAvatar = pic;
						f.bHasDefaultAvatar = false;
					}
					else
					{
						if (!bOnlyCheckForRecieved)
						{
							// Requests go out only on full passes, and a later check picks up the
							// result.
							PTFacebook.RequestFriendAvatar(f.strFacebookID);
						}
					}
				}
				else if (f.strGameCenterID != string.Empty)
				{
				}
			}

			if (f.texAvatar == null || f.bHasDefaultAvatar)
			{
				iNumWaiting++;
			}
		}

		m_bAwaitingAvatars = iNumWaiting > 0;
	}

	public PTBackEndFriendOnMap[] GetFriendsAtScene(int iScene)
	{
		PTBackEndFriendOnMap[] friendsAtScene = null;
		m_FriendsByFurthestChallenge.TryGetValue(iScene, out friendsAtScene);
		return friendsAtScene;
	}

	public void OnPlayerAvatarChanged(int iNewIdx)
	{
		foreach (PTBackEndFriend f in m_Friends)
		{
			if (f.bIsLocalPlayer)
			{
				f.iDefaultAvatar = iNewIdx;
				// A picture already loaded from Facebook is kept; only a placeholder is swapped
				// for the new index.
				if (f.bHasDefaultAvatar)
				{
					f.AssignDefaultAvatar();
				}
			}
		}
	}

	public void DisplayScoreBeatenPopups()
	{
		//do this after refreshing friends list
		//so we can get their avatars

		foreach (PTBackEndFriend f in m_Friends)
		{
			if (f.strScoreBeatMission != null)
			{
				//find the challenge
				GameDataChallenge gdChallenge = GameData.GetInstance().FindChallengeByID(f.strScoreBeatMission, false);
				if (gdChallenge != null)
				{
					string message = string.Format(Text.Get("STR_SCOREBEAT"), f.strDisplayName);
					string mission = string.Format(Text.Get("STR_SCOREBEATMISSION"), gdChallenge.GetName());
					PTAchievements.GetInstance().AddFriendScoreBeatPopUp(message, mission, f.texAvatar);
				}
				// The mark is cleared even when the challenge isn't found, so each mark yields at
				// most one popup.
				f.strScoreBeatMission = null;
			}
		}
	}

	public void SetScoreBeat(string strFriendId, string strChallenge)
	{
		foreach (PTBackEndFriend f in m_Friends)
		{
			// Every entry with a matching ID is marked, and an unknown ID changes nothing.
			if (f.strUID == strFriendId)
			{
				f.strScoreBeatMission = strChallenge;
				Debug.Log("Friend's score beat: " + f.strUID);
			}
		}
	}
}
