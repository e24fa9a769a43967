/*
 * Persistent MonoBehaviour singleton holding card lists and the service address list, and turning
 * card table ids into NetCard objects. Instance reuses a scene object named "Tables" or
 * instantiates the Profabs/Tables prefab, and Start keeps that object alive across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tables : MonoBehaviour {
	
	private static Tables instance;
	public static Tables Instance {
		get{

            if (instance == null)
            {
                GameObject go = GameObject.Find("Tables");
                if (go == null)
                {
                    go = Instantiate(Resources.Load("Profabs/Tables")) as GameObject;
                    go.name = "Tables";
                }
                // If the object found has no Tables component, this stays null, so Instance
                // returns null and the next access searches again.
                instance = go.GetComponent<Tables>();
            }
            return instance;
	    }
	}
	
	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public List<NetCard> allCardsList;

    //server address list
    public List<ServiceAdress> serviceAdressList;


    public List<int> myCardList;

    public string GetServiceUrlFromTables(ServiceKind sk)
    {
        // Returns the first matching address; with no match it returns a message string rather
        // than null, so a null check cannot detect the miss.
        foreach (ServiceAdress sa in serviceAdressList)
        {
            if (sa.serviceKind == sk)
            {
                return sa.serviceAdress;
            }
        }
        return "not find serviceAdress in tables";
    }

    //辅助方法，可以通过id转换成card对象
    public NetCard GetNetCardByID(int i)
    {
        CardTable cardTable = (CardTable)Configurations.Instance.GetTabelByTabelType(ConfigType.CardTable);

        Card card1 = cardTable.GetCardByTableID(i);


        // An id missing from the CardTable is logged and yields null instead of a NetCard.
        if (card1 == null)
        {
            OutLog.Instance.Log("not fond the card , id " + i);
            return null;
        }
        NetCard card = new NetCard(card1);
        return card;
    }



}
