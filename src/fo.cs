/*
 * Prayer widget: the player and chosen friends sit in PraySit seats while a progress bar fills,
 * and when it is full the player gains special skill 1. Start collects the seats and, if the skill
 * is already owned, shows the owned icon, empties the seats and zeroes the bar. Otherwise it
 * records who is already seated. Each new sitter shortens the delay between progress steps, and a
 * player already seated picks a friend for the clicked seat from a friend list instead.
 */
using UnityEngine;
using System.Collections.Generic;


	public class Fo : MonoBehaviour {

		public UISprite iconSprite;

		private PraySit[] praySitList;
		/// <summary>
		/// Holds the uuids of everyone seated; it prevents double seating and its count sets the
		/// delay.
		/// </summary>
		private HashSet<string> prayUUIDSet;

		

		// Use this for initialization
		void Start () {
						prayUUIDSet=new HashSet<string>();
						praySitList = this.GetComponentsInChildren<PraySit> ();
						Debug.Log (praySitList.Length);

		// Uses the first UISlider found among the children.
		prograssBar = GetComponentInChildren<UISlider>();
				if(IsHasThisProp())
				{
										iconSprite.spriteName="skillfs-02s";
										ClearSit();
										prograssBar.sliderValue=0f;
				}
				else
				{
										iconSprite.spriteName="skillfs-01s";
										GetPrayersUUID();
				}

		}


		FriendListController friendListController;

		PraySit preparedSeat;

		private void GetFriendsFromNet(){

								string uuid=NetPlayer.Instance.GetPlayerBaseInfo().playerUUID;

								Debug.Log(uuid);

								ServerManager.Instance.GetFriendList(uuid,new ServerManager.ServerResponseDelegete(GetFriendListDelegete));

		}





		private void ClearSit(){
				foreach(PraySit sit in praySitList)
				{
										sit.NoBoadyHere();
				}
		}



		private void GetPrayersUUID(){


				prayUUIDSet.Clear();
							
				foreach(PraySit sit in praySitList){
					if(sit.IsHasPrayer())
					{
							prayUUIDSet.Add(sit.GetPrayerUUID());
					}
						}
			}





		UISlider prograssBar;
		float increaseValue;

		GameObject friendsListGameObject;
	// Update is called once per frame
	void Update () {


				RunTimer();


		}

		float LastTime;

		bool isHasPray;

		void RunTimer(){
			// Adds 0.1 per delay period and completes once the bar passes 0.95. Example: with 2
			// sitters the delay is 4 seconds, and the tenth step (about 40 seconds) brings the bar
			// near 1.0 and completes.
			if(isHasPray && (Time.time-LastTime)>=delayTime)
			{
				//当经到达后,进度条自增
				prograssBar.sliderValue+=0.1f;
				LastTime=Time.time;
				if(1-prograssBar.sliderValue<0.05)
				{
					PrayComplate();
				}

			}
		}


	

		bool IsHasThisProp()
		{
				// Skill 1 is the one PrayComplate grants.
				return NetPlayer.Instance.GetAllSpecialSkills().Contains(1);
		}

		/// <summary>
		/// 5 holds until UpdatePrayDelay first runs; counts outside 1 to 3 keep the last value, so
		/// 4 sitters stay at 2 seconds.
		/// </summary>
		float delayTime=5;

		void Pray(GameObject go)
		{
				// Praying is blocked once the skill is owned.
				if(NetPlayer.Instance.GetAllSpecialSkills().Contains(1))
				{
						return;
				}


				isHasPray=true;

				// Every click restarts the current progress period.
				LastTime=Time.time;
		

				if(prayUUIDSet.Contains(NetPlayer.Instance.GetPlayerBaseInfo().playerUUID)){
						//该用户坐过
						preparedSeat=go.GetComponent<PraySit>();

						// The clicked seat is held until a friend is chosen from the list fetched
						// here.
						GetFriendsFromNet();
				}
				else{
						
							string pUUID=NetPlayer.Instance.GetPlayerBaseInfo().playerUUID;
							string pname=NetPlayer.Instance.GetPlayerBaseInfo().playerNickName;
					go.GetComponent<PraySit>().SitDown(pUUID,pname);

						prayUUIDSet.Add(pUUID);
				}
					
				
				// When a seat is held for a friend, the count is unchanged here and is updated
				// again in SelectCell.
				UpdatePrayDelay();
		}



		private void UpdatePrayDelay(){
			switch(prayUUIDSet.Count){
			
					case 1:
							delayTime=8f;
							break;
					case 2:
							delayTime=4f;
							break;
					case 3:
							delayTime=2f;
							break;

			}
			
		}


		private void GetFriendListDelegete(string status,string text){
				Debug.Log(text);

				if(status==null)
				{
						if(text!=null)
						{
								InitFriendList(text);
						}
						
				}
				else
				{
						OutLog.Instance.Log("status:"+status+",text:"+text);
				}

		}


		private void InitFriendList(string jsonData){

				GameObject go= Instantiate (Resources.Load (Const.FriendProfabsPath+Const.FriendListProfabName)) as GameObject;

				friendsListGameObject=go;
				// Placed under the grandparent at z -200, in front of the widget.
				go.transform.parent=this.transform.parent.parent;
				go.transform.localScale=new Vector3(1,1,1);
				go.transform.localPosition=new Vector3(0,0,-200);
				FriendViewController viewController=go.GetComponent<FriendViewController>();
				viewController.InitFriendView(jsonData,FriendTypeEnume.ForPray);
				// The list's selection comes back to SelectCell.
				viewController.selectDelegate=SelectCell;

		}

		void SelectCell(NetFriend friend)
		{
		
				// Fills the held seat only with a friend who is not already seated; the list is
				// destroyed either way.
				if(preparedSeat!=null && !prayUUIDSet.Contains(friend.uuid)){
						preparedSeat.SitDown(friend.uuid,friend.nickname);

						preparedSeat=null;

						prayUUIDSet.Add(friend.uuid);

						UpdatePrayDelay();
				}

				if(friendsListGameObject!=null)
				{
						Destroy(friendsListGameObject);
				}



				
		}





		void PrayComplate()
		{

				// Resets the bar, stops the timer, and empties the seats and the set before
				// granting the skill.
				prograssBar.sliderValue=0;
				isHasPray=false;

				prayUUIDSet.Clear();
				ClearSit();

				NetPlayer.Instance.AddSpecialSkill(1);

				iconSprite.spriteName="skillfs-02s";
			
		}
		
}
