/*
 * Friend record; the shown parsing fills only nickname and uuid.
 */
using UnityEngine;

public class NetFriend{
		public string nickname;
		public string uuid;
		public string cards;
		public int gems1,gems2,gems3;
}
