/*
 * Stores the last 15 messages in a ring buffer and, while EnableLog is set, draws them oldest
 * first inside a fixed box from OnGUI. Instance is assigned in Start, so it stays null until this
 * component's Start has run.
 */
using UnityEngine;

/// <summary>
/// GUI log
/// </summary>
public class MKGUILog : MonoBehaviour
{
	private const int mMaxLines = 15;
    public bool EnableLog = false;
	
	private static MKGUILog mInstance;
	public static MKGUILog Instance
	{
		get { return mInstance; }
	}
	
	private int mCurLine;
	private int mCurLinesCount;

	private string[] mContents = new string[mMaxLines];
	private Color[] mColors = new Color[mMaxLines];

	private Rect rect = new Rect(100, 10, 600, 600);

	void Start()
	{
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PrintLog(string content)
	{
		mContents[mCurLine] = content;
		mColors[mCurLine] = Color.white;
		// mCurLine always points at the oldest slot, which is the next to be overwritten; after 17
		// messages it is 2.
		mCurLine = (mCurLine + 1) % mMaxLines;
	}

	public void PrintLog(string content, Color color)
	{
		mContents[mCurLine] = content;
		mColors[mCurLine] = color;
		mCurLine = (mCurLine + 1) % mMaxLines;
	}

	void OnGUI()
	{
        if(EnableLog){
            GUI.Box( rect, string.Empty);
            GUILayout.BeginArea(rect);
            
            for (int i = 0; i < mMaxLines; ++i)
            {
                // Drawing from mCurLine shows the oldest first: with mCurLine at 2, slots 2 to 14
                // are drawn, then slots 0 and 1.
                int iTmpIdx = (i + mCurLine) % mMaxLines;
                GUI.contentColor = mColors[iTmpIdx];
                GUILayout.Label(mContents[iTmpIdx]);
            }
            GUILayout.EndArea();
        }
	}
}
