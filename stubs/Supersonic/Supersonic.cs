// Stand-in for the Supersonic (ironSource) offer wall plugin's Supersonic class, written for this project.
//
// Run/test controls (public static):
// - s_ShowOfferWallHandler(request): called by showOfferWall; it decides, now or later, through SupersonicEvents'
//   Raise* methods (show success or fail, credits, close). No handler: onOWShowFailEvent("no offer wall handler")
//   is raised at once.
// - Records: s_aOfferWallRequests (the user id of each).
using System;
using System.Collections.Generic;

public static class Supersonic
{
	public class OfferWallRequest
	{
		public string m_sUserId;
	}

	public static Action<OfferWallRequest> s_ShowOfferWallHandler;
	public static List<OfferWallRequest> s_aOfferWallRequests = new List<OfferWallRequest>();

	public static void showOfferWall(string appKey, string userId, Dictionary<string, object> extraParameters)
	{
		OfferWallRequest request = new OfferWallRequest { m_sUserId = userId };
		s_aOfferWallRequests.Add(request);
		if (s_ShowOfferWallHandler != null)
		{
			s_ShowOfferWallHandler(request);
		}
		else
		{
			SupersonicEvents.RaiseOWShowFail("no offer wall handler");
		}
	}
}
