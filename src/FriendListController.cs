using UnityEngine;
using System.Collections.Generic;
using LitJson;

    /// <summary>
    /// Fills a fixed set of cells with the player's friends and handles friend invitations. Start
    /// finds the message panel and invitee label by name, creates the friend dictionary and
    /// registers itself with each cell. Every 3 seconds Update polls for invitations, and each
    /// unprocessed one becomes a message whose accept or reject answer is posted back. The refresh
    /// button fetches the list, which rebuilds the dictionary and the cells. A cell selection
    /// passes through Selected to selectDelegate.
    /// </summary>
    public class FriendListController : MonoBehaviour {

        public List<FriendListCell> friendCellList;

        /// <summary>
        /// Keyed by friend_udid; Selected looks friends up by this key.
        /// </summary>
        private Dictionary<string,NetFriend> friendDataDic;

        public delegate void SelectCell(NetFriend friend);

        public SelectCell selectDelegate;

        // Use this for initialization
        void Start () {

            // GameObject.Find only finds active objects, so "MessagePanel" and "InviteeLabel" must
            // be active when Start runs.
            messageController= GameObject.Find("MessagePanel").GetComponent<MessageController>();

            friendDataDic=new Dictionary<string, NetFriend>();

            foreach(FriendListCell cell in friendCellList)
            {
                cell.SetFriendListController(this);
            }

            inviteeLabel= GameObject.Find("InviteeLabel").GetComponent<UILabel>();


            // The first poll comes more than 3 seconds after Start.
            lastCheckTime=Time.time;

        }

        float lastCheckTime;
    
        // Update is called once per frame
        void Update () {

            if(Time.time-lastCheckTime>3)
            {
                ReceiveInvitations();
                lastCheckTime=Time.time;
            }
        }



        private void ReceiveInvitations(){

            PlayerBaseInfo info =NetPlayer.Instance.GetPlayerBaseInfo();
            ServerManager.Instance.GetInvitations(info.playerUUID,ReceiveInvitationDelegete);
        }

        MessageController messageController;

        /// <summary>
        /// A null status means the request succeeded and text holds a JSON array.
        /// </summary>
        private void ReceiveInvitationDelegete(string status,string text){
            if(status==null)
            {
                OutLog.Instance.Log("status:OK,text:"+text);  
        
                JsonData jd=JsonMapper.ToObject(text);


                Debug.Log(jd.IsArray+"     "+jd.Count);

  
                for(int i=0;i<jd.Count;++i)
                {
                    // Concatenating with "" turns the JSON value into text, so a numeric 0 becomes
                    // "0"; every other result is skipped.
                    string resultStatus=""+jd[i]["result"];
                    if(!resultStatus.Equals("0"))
                    {//0表示未处理
                        continue;
                    }
                    InvitationMessage im=new InvitationMessage();

                    im.title="Add your as friend";
                    im.contants=jd[i]["inviter_nickname"]+" inviter your!";
                    im.id=jd[i]["id"]+"";
                    im.inviter_udid=jd[i]["inviter_udid"]+"";
                    im.invitee_udid=jd[i]["invitee_udid"]+"";
                    im.inviter_nickname=jd[i]["inviter_nickname"]+"";
                    im.invitee_nickname=jd[i]["invitee_nickname"]+"";
                    // Stores the reply handler on the message so that answering it posts the
                    // response.
                    im.ms_delegate=ActionInvitationDelegate;

                    // Each poll adds every invitation the server still lists with result 0.
                    messageController.AddMessage(im);
                }





            }
            else
            {
                OutLog.Instance.Log("status:"+status+",text:"+text); 
            }
        }

        /// <summary>
        /// Actions the invitation delegate.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="status">1接受,-1拒绝</param>
        private void ActionInvitationDelegate(Message message, MessageStatus status){

            // The cast assumes that only invitation messages reach this handler.
            InvitationMessage im=(InvitationMessage)message;
  
            Debug.Log(im.contants+status);

            // OK maps to 1; any other status maps to -1.
            int responseStatus=0;

            if(status==MessageStatus.OK)
            {
                responseStatus=1;
            }
            else
            {
                responseStatus=-1;
            }

  
            ServerManager.Instance.POSTDisposeInvite(im.id,im.invitee_udid,responseStatus,ShowServiceStatus);
        }


        public void InitFriendList(string jsonList){

            // Expects an array of objects with "nickname" and "friend_udid".
            JsonData jd=JsonMapper.ToObject(jsonList);



            friendDataDic.Clear();

            for(int i=0;i<jd.Count;++i)
            {
                NetFriend friend=new NetFriend();
                friend.nickname=""+jd[i]["nickname"];
                string fuuid=""+jd[i]["friend_udid"];
                friend.uuid=fuuid;
                
                // Dictionary.Add throws an ArgumentException if the same friend_udid appears
                // twice.
                friendDataDic.Add(fuuid,friend);
            }

            RefreshList();
        }



        /// <summary>
        /// 刷新界面List
        /// </summary>
        private void RefreshList(){

            // The keys are copied to a list so that they can be matched to cells by position;
            // Dictionary enumeration order is not guaranteed.
            List<string> nameList=new List<string>();

            foreach(string key in friendDataDic.Keys)
            {
                nameList.Add(key);
            }

            for(int i=0;i<nameList.Count;++i)
            {

                NetFriend df=friendDataDic[nameList[i]];

                // Friends beyond the cell count are not shown. For example, 7 friends and 5 cells
                // show the first 5 enumerated.
                if(i<friendCellList.Count)
                {
                    friendCellList[i].SetPlayerData(df);
                }
            }

            // For example, 3 friends and 5 cells clear cells 3 and 4.
            if(nameList.Count<friendCellList.Count)
            {

                for(int i=nameList.Count;i<friendCellList.Count;++i)
                {
                    friendCellList[i].ClearCell();
                }
        
            }

        }


        public void Selected(string uuid)
        {

            // The indexer throws KeyNotFoundException for a uuid that is not in the current list.
            NetFriend nfd=friendDataDic[uuid];
    

            if(selectDelegate!=null)
            {
                selectDelegate(nfd);
            }
    
        }



        UILabel inviteeLabel;


        /// <summary>
        /// Dispatches by the clicked button's GameObject name.
        /// </summary>
        private void buttonOnClick(GameObject button){
    
            if(button.name.Equals("AddButton")){
        
                string inviterUUID= NetPlayer.Instance.GetPlayerBaseInfo().playerUUID;
                // The invitee is identified by the label's text, not by a uuid.
                string inviteeName=inviteeLabel.text;
        
                OutLog.Instance.Log("inviteeName:"+inviteeName);      

                ServerManager.Instance.POSTinvite(inviterUUID,inviteeName,AddFriendDelegete);
            }else if(button.name.Equals("RefreshButton")){
        
                string uuid= NetPlayer.Instance.GetPlayerBaseInfo().playerUUID;
                ServerManager.Instance.GetFriendList(uuid,GetFriendListDelegete);
                // Shows the message panel without waiting for the friend list reply.
                messageController.ShowMessage();
            }
    
        }

        private void GetFriendListDelegete(string status,string serviceText){
            if(status==null)
            {
                OutLog.Instance.Log("status:OK,text:"+serviceText);
                // A successful reply with null text leaves the list unchanged.
                if(serviceText!=null)
                {
                    InitFriendList(serviceText);
                }
            }
            else
            {
                OutLog.Instance.Log("status:"+status+",text:"+serviceText);
            }
        }

        private void AddFriendDelegete(string status,string serviceText){
            if(status==null)
            {
                OutLog.Instance.Log("status:OK,text:"+serviceText);   
            }
            else
            {
                OutLog.Instance.Log("status:"+status+",text:"+serviceText);
            }
        }

        private void ShowServiceStatus(string status,string serviceText){
            if(status==null)
            {
                OutLog.Instance.Log("status:OK,text:"+serviceText);
            }
            else
            {
                OutLog.Instance.Log("status:"+status+",text:"+serviceText);
            }
        }
    }
