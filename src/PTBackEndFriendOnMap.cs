// A friend shown on the challenge map at the furthest challenge they reached.
public class PTBackEndFriendOnMap
{
	public PTBackEndFriend m_Friend;

	public PTBackEndFriendOnMap(PTBackEndFriend friend)
	{
		m_Friend = friend;
	}
}
