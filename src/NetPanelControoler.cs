/*
 * Drives a networking panel for friends and invitations through ServerManager. Start finds or
 * creates the Friends object and looks up the message panel, player info and invitee label. Update
 * then polls the server for invitations every five seconds. Each received invitation becomes a
 * mailbox message whose accept or refuse action posts back to the server. Panel buttons post
 * cards, send an invite, open the mailbox or reload the friend list. Every server callback treats
 * a null status as success and otherwise logs the status and text.
 */
using UnityEngine;
using LitJson;

public class NetPanelControoler : MonoBehaviour {
	MessageController messageController;
	ServerManager serverManager ;
	PlayerBaseInfo baseInfo;
	UILabel inviteeLabel ;
	FriendListController friendListController ;
	// Use this for initialization
	void Start () {
		// Reuses an existing Friends object, or loads the prefab and places it under Anchor at
		// unit scale, offset 10 along x.
		GameObject friendsObject=GameObject.Find("Friends");
		if(friendsObject == null){
			 friendsObject=(GameObject) Instantiate(Resources.Load("Profabs/Friends"));
			friendsObject.transform.parent=GameObject.Find("Anchor").transform;
			friendsObject.transform.localScale=new Vector3(1,1,1);
			friendsObject.transform.localPosition=new Vector3(10,0,0);
		}
		friendListController=friendsObject.GetComponent<FriendListController>();
		messageController=GameObject.Find("MessagePanel").GetComponent<MessageController>();
		serverManager=ServerManager.Instance;
		baseInfo=NetPlayer.Instance.GetPlayerBaseInfo ();
		inviteeLabel=GameObject.Find("InviteeLabel").GetComponent<UILabel>();
		// Starts the polling clock here, so the first invitation request goes out about five
		// seconds after Start.
		lastCheckTime = Time.time;
	}
	
	float lastCheckTime ;
	// Update is called once per frame
	void Update () {
		// Time-based polling sends one request each time more than 5 seconds have passed,
		// independent of frame rate.
		if(Time.time - lastCheckTime > 5f)
		{
			ReceiveInvitations();
			lastCheckTime = Time.time ;
		}
		
		
	}

	private void ReceiveInvitations()
	{
		serverManager.GetInvitations (baseInfo.playerUUID ,new ServerManager.ServerResponseDelegete (ReceiveInvitationDelegete));
	}
	
	
	/// <summary>
	/// Routes by the clicked object's name; a name matching none of the four does nothing.
	/// </summary>
	private void buttonOnClick(GameObject button)
	{
		if(button.name.Equals("PostButton"))
		{
			// Sends a fixed comma-separated card list for the current player.
			string userCards="1,1,2,1,1,1,1,3,2,1";
			serverManager.POSTSaveCard(baseInfo.playerUUID , userCards ,new ServerManager.ServerResponseDelegete(ShowServiceStatus));
		}
		else if(button.name.Equals("AddButton"))
		{
			string inviter_udid=baseInfo.playerUUID ;
			string invitee_nickname=inviteeLabel.text ;
			OutLog.Instance.Log("inviteeName:"+invitee_nickname);
			serverManager.POSTinvite (inviter_udid,invitee_nickname,new ServerManager.ServerResponseDelegete(AddFriendDelegete));
		}
		else if(button.name.Equals("MailButton"))
		{
			messageController.ShowMessage();
		
		}
		else if(button.name.Equals("RefreshButton"))
		{
			string udid = baseInfo.playerUUID;
			serverManager.GetFriendList(udid,new ServerManager.ServerResponseDelegete(GetFriendListDelegete) );
		}
	}
	
	private void GetFriendListDelegete(string status,string text)
	{
		// A null status means the request succeeded; the friend list is rebuilt only when text is
		// also non-null.
		if(status == null)
		{
			//跟新  friendList;
			OutLog.Instance.Log("status:OK,text:"+text);
			if(text != null)
			{
				InitFriendList(text);
			}

		}else 
		{
			OutLog.Instance.Log("status:"+status+",text:"+text);

		}
	}
	
	
	private void InitFriendList(string jsonData)
	{
		friendListController.InitFriendList(jsonData);
	}

	
	private void AddFriendDelegete(string status,string text)
	{

		if(status == null)
		{
			OutLog.Instance.Log("status:OK,text:"+text);
		}else 
		{
			OutLog.Instance.Log("status:"+status+",text:"+text);
		}
	}
	
	
	
	
	private void ShowServiceStatus(string status,string text)
	{
		if(status == null)
		{
			OutLog.Instance.Log("status:OK,text:"+text);
		}else 
		{
			OutLog.Instance.Log("status:"+status+",text:"+text);
		}
	}
	
	
	
	
	
	
	private void ReceiveInvitationDelegete(string status , string text)
	{
		if(status == null)
		{
			
			// Each poll hands every returned invitation to the mailbox, which keeps one message an
			// id, so one still pending on the server is not added again.
			JsonData invitations=JsonMapper.ToObject(text);
			Debug.Log(invitations.IsArray + "     " + invitations.Count); 
			// Expects text to parse to a JSON array. Each element supplies an id, both udids and
			// both nicknames, each turned into a string by concatenating it with an empty string.
			for(int i=0; i<invitations.Count; i++)
			{
				InvitationMessage message=new InvitationMessage();
				message.title="Add your as friend";
				message.contants=invitations[i]["inviter_nickname"] + " inviter your!";
			
				message.id=invitations[i]["id"] + "";
				message.inviter_udid=invitations[i]["inviter_udid"] + "";
				message.invitee_udid=invitations[i]["invitee_udid"] + "";
				message.inviter_nickname=invitations[i]["inviter_nickname"] + "";
				message.invitee_nickname=invitations[i]["invitee_nickname"] + "";
			
				// The accept or refuse choice on this message comes back through
				// ActionInvitationDelegate.
				message.ms_delegate=new MessageController.MessageDelegate(ActionInvitationDelegate);
		
				
				messageController.AddMessage(message);
			}
			
			
		}else 
		{
			OutLog.Instance.Log("status:"+status+",text:"+text);
			
		}
	}
	
	void ActionInvitationDelegate(Message message,MessageStatus status )
	{
		InvitationMessage invitation=(InvitationMessage)message;
		Debug.Log(invitation.contants + status);
		
		int refuse;
		// OK maps to 1 and any other status to -1; that value is sent to the server with the
		// invitation id and the invitee udid.
		if(status == MessageStatus.OK)
		{
			refuse=1;
		}else {
			refuse=-1;
		}
		serverManager.POSTDisposeInvite(invitation.id , invitation.invitee_udid, refuse, new ServerManager.ServerResponseDelegete(ShowServiceStatus));
		
	}
}
