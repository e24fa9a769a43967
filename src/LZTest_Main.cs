using System.Text;
using UnityEngine;

/// <summary>
/// Test behaviour driven by the A and S keys.
/// </summary>
public class LZTest_Main : MonoBehaviour
{
    public AudioSource myAS;

    private byte b;

    // Use this for initialization
    void Start()
    {
        b = 12;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            // This local array hides the field b inside this block.
            byte[] b = new byte[]{1,2,3,4,5};

            //encode 编码, to String type
            string encode = System.Text.Encoding.Default.GetString(b);

            //encode 编码, to Base64 type
            string encode2 = System.Convert.ToBase64String(b);
            
            //encode
            b = System.Text.Encoding.Default.GetBytes(encode);

            Debug.Log(b[0].ToString() + b[1] + b[2] + b[3] + b[4]);
            Debug.Log(encode2);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            string str = "xlkjlhjklhjdkjgoigjlasjfdlksjgjlgjldjgjldjhijbloimohqpfqpwizjjvifrgjr";
            Debug.Log(SHA1CALC.GetSha1(str));
        }
    }

    private void OnButtonClick(GameObject go)
    {
    }
}
