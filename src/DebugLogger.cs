/*
 * Captures Unity log messages into an on-screen overlay drawn with the immediate-mode GUI, and
 * keeps one persistent instance across scene loads. HandleLog appends each message, its type and
 * its stack trace to three parallel lists, trimming the oldest entries and clamping runs of
 * identical messages. OnGUI draws those lists as clickable rows, followed by a block of control
 * buttons. While the overlay is hidden, Update watches mouse releases for a tap sequence that
 * reopens it. Hiding cameras deactivates them and remembers them, so showCameras can reactivate
 * the ones that still exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DebugLogger : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake. The static helpers use it without a null check, so they
	/// need a live instance.
	/// </summary>
	public static DebugLogger Instance;
	
	public int mMaxStrings = 20;
	public int mLabelSpacing = 4;
	public int mFontSize = 18;
	public bool startHidden;
	
	/// <summary>
	/// visibleStrings, stringTypes and stackTraces are parallel lists: index i in each describes
	/// the same message, so every add, trim and clear touches all three.
	/// </summary>
	private List<string> visibleStrings = new List<string>();
	private List<LogType> stringTypes = new List<LogType>();
	private List<string> stackTraces = new List<string>();
	private int frameCount;
	/// <summary>
	/// Vertical pixel offset for the button block; Move toggles it between 0 and 288.
	/// </summary>
	private int buttonToggle = 0;
	
	public int mRepeatedMessageCutoff = 5;
	
	string lastMessage = string.Empty;
	int repeatedMessageCounter = 0;
	
	/// <summary>
	/// Together with targetingMessageID, marks the row whose stack trace is expanded. Both reset
	/// whenever a new message is accepted, because trimming can shift row indices.
	/// </summary>
	bool targetingMessage = false;
	int targetingMessageID = -1;
	
	private bool hidingSelf = false;
	
	private string buttonString = string.Empty;
	
	private Texture2D lastScreenieTexture;
	
	public bool allowReopen = true;
	
	private bool camerasHiden;
	private List<Camera> hiddenCameras = new List<Camera>();
	
	void Awake(){
		
		// startHidden is applied before the duplicate check, so it is set even on an instance
		// about to be destroyed.
		if ( startHidden )
		{
			hidingSelf = true;
		}
		
		if( Instance == null ){
			Instance = this;
			DontDestroyOnLoad( gameObject );
		} else {
			DestroyImmediate( gameObject );
		}
	}
	
	void OnEnable()
	{
		reRegister();
	}
	
	void reRegister()
	{
		Application.RegisterLogCallback( HandleLog );
	}
	
	void OnDisable()
	{
		deRegister();
	}
	
	void deRegister()
	{
		Application.RegisterLogCallback( null );
	}
	
	/// <summary>
	/// Counts consecutive identical messages. With a cutoff of 5, the first occurrence and four
	/// repeats (counter 0 to 4) are stored. From the fifth repeat on they are dropped, and since
	/// lastMessage stays the same the counter keeps climbing until a different message resets it to
	/// 0.
	/// </summary>
	void HandleLog ( string inCondition, string inStackTrace, LogType inType ){
		if( lastMessage == inCondition ){
			repeatedMessageCounter++;	
		} else {
			repeatedMessageCounter = 0;	
		}
		
		if( repeatedMessageCounter < mRepeatedMessageCutoff ){
			targetingMessage = false;
			targetingMessageID = -1;
			
			// Messages beginning with "Editor:" are not stored, but they still become lastMessage
			// and count toward repeats.
			if( inCondition.IndexOf( "Editor:" ) != 0 )
			{
				visibleStrings.Add(inCondition);
				stringTypes.Add( inType );
				stackTraces.Add( inStackTrace );
			}
			
			// Only one entry is trimmed per accepted message, so lowering mMaxStrings at runtime
			// shrinks the lists gradually.
			if( visibleStrings.Count > mMaxStrings )
			{
				visibleStrings.RemoveAt(0);
				stringTypes.RemoveAt( 0 );
				stackTraces.RemoveAt( 0 );
			}
			
			lastMessage = inCondition;
		}
	}
	
	public static void forceOpen()
	{
		Instance.hidingSelf = false;
	}
	
	public static void forceHideCameras()
	{
		Instance.hideCameras();	
	}
	
	void targetMessage( int inIndex ){
		targetingMessage = true;
		targetingMessageID = inIndex;
	}
	
	void Update()
	{
		// Taps are only watched while the overlay is hidden.
		if (!hidingSelf)
		{
			return;
		}
		// Each release maps to a digit by screen region; Input.mousePosition measures y from the
		// bottom. For example, a tap at 60% width and 60% height sets both flags and appends "3",
		// while a tap outside the upper-right quarter leaves both false and appends "2".
		if (Input.GetMouseButtonUp(0))
		{
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			float touchX = Input.mousePosition.x;
			float touchY = Input.mousePosition.y;
			bool useLeft = false;
			bool useTop = false;
			
			if (touchX > screenWidth*0.5f && touchX < screenWidth*0.75f)
			{
				useLeft = true;
			}
			if (touchX > screenWidth*0.75f && touchX < screenWidth*1.0f)
			{
				useLeft = false;
			}
			if (touchY > screenHeight*0.75f && touchY < screenHeight*1.0f)
			{
				useTop = false;
			}
			if (touchY > screenHeight*0.5f && touchY < screenHeight*0.75f)
			{
				useTop = true;
			}
			if (!useTop && useLeft)
			{
				buttonString += "1";
			}
			if (!useTop && !useLeft)
			{
				buttonString += "2";
			}
			if (useTop && useLeft)
			{
				buttonString += "3";
			}
			if (useTop && !useLeft)
			{
				buttonString += "4";
			}
			// Keeps only the last 16 digits, so the comparison below checks the most recent 16
			// taps whatever came before.
			while (buttonString.Length > 16)
			{
				buttonString = buttonString.Remove(0, 1);
			}
			if (buttonString == "1234223432344234")
			{
				hidingSelf = false;
				buttonString = string.Empty;
			}
		}
	}
	
	void OnGUI()
	{
		if ( hidingSelf )
		{
			return;
		}
		
		// Re-registering on every GUI call puts HandleLog back as the log callback if something
		// else replaced it.
		deRegister();
		reRegister();
		
		frameCount++;
		// Odd-numbered calls return before drawing anything, so overlay controls are produced only
		// on every second OnGUI call.
		if( frameCount % 2 != 0 )
		{
			return;
		}
		
		Vector2 textSize;
		
		GUIStyle labelStyleBlack = new GUIStyle();
		labelStyleBlack.fontSize = mFontSize; 
		
		GUIStyle labelStyleWhite = new GUIStyle();
		labelStyleWhite.fontSize = mFontSize; 
		labelStyleWhite.normal.textColor = Color.white;
		
		GUIStyle buttonStyle = new GUIStyle("button");
		buttonStyle.fontSize = 30;
		
		if( camerasHiden )
		{
			// magic to fit screenshots...
			GUI.Box(new Rect( 0, 0, Screen.width, Screen.height ), new GUIContent());
			GUI.Box(new Rect( 0, 0, Screen.width, Screen.height ), new GUIContent());
			GUI.Box(new Rect( 0, 0, Screen.width, Screen.height ), new GUIContent());
			GUI.Box(new Rect( 0, 0, Screen.width, Screen.height ), new GUIContent());
		}
		
		// tOffset is the running y position; each drawn row advances it by its measured height
		// plus mLabelSpacing.
		float tOffset = mLabelSpacing + 60;
		
		labelStyleWhite.normal.textColor = Color.blue;
		Rect mainStringShadow = new Rect( 10, tOffset, Screen.width-20, 20);
		Rect mainString = new Rect( 11, tOffset+1, Screen.width-29, 20);
		string titleString = "Logger active. Click for detailed information.";
		GUI.Label(mainStringShadow, titleString, labelStyleBlack);
		GUI.Label(mainString, titleString, labelStyleWhite);
		tOffset += 20;
		
		
		if( visibleStrings.Count > 0 )
		{
			for( int i=0; i<visibleStrings.Count; i++ ){
				string labelString = stringTypes[i].ToString()+" "+visibleStrings[i];
				
				// Alternating prefixes tell adjacent rows apart.
				if( i % 2 == 0 )
				{
					labelString = "** "+labelString;
				} else {
					labelString = "xx "+labelString;
				}
				
				textSize = GUI.skin.GetStyle(string.Empty).CalcSize(new GUIContent(labelString)); 
				
				// Each row is drawn twice, one pixel apart, with the black style under the
				// coloured one; clicking either copy expands that row.
				Rect string1 = new Rect( 10, tOffset, textSize.x, textSize.y);
				Rect string2 = new Rect( 11, tOffset+1, textSize.x, textSize.y);
				
				tOffset += textSize.y + mLabelSpacing;
				
				switch(stringTypes[i]){
					
					default:
						// alternate colours from log.
						labelStyleWhite.normal.textColor = i % 2 == 0 ? new Color(0.8f, 0.8f, 1.0f, 1.0f) : new Color(0.9f, 0.9f, 1.0f, 1.0f);
					break;
					
					case LogType.Error:
						labelStyleWhite.normal.textColor = Color.red;
					break;

					case LogType.Exception:
						labelStyleWhite.normal.textColor = Color.cyan;
					break;

					case LogType.Assert:
						labelStyleWhite.normal.textColor = Color.green;
					break;
					
					case LogType.Warning:
						labelStyleWhite.normal.textColor = Color.yellow;
					break;
				}
				
				if( GUI.Button( string1, labelString, labelStyleBlack ) )
				{
					targetMessage( i );
				}
				
				if( GUI.Button( string2, labelString, labelStyleWhite ) )
				{
					targetMessage( i );
				}
				
				// The expanded stack trace is drawn directly below its row and pushes later rows
				// down.
				if( ( targetingMessage == true ) && ( targetingMessageID == i ))
				{
					labelString = stackTraces[i];
					textSize = GUI.skin.GetStyle(string.Empty).CalcSize(new GUIContent(labelString)); 
					
					string1 = new Rect( 10, tOffset, textSize.x, textSize.y);
					string2 = new Rect( 11, tOffset+1, textSize.x, textSize.y);
					
					tOffset += textSize.y + mLabelSpacing;
					labelStyleWhite.normal.textColor = new Color(0.8f, 0.8f, 1.0f, 1.0f);
					
					GUI.Label( string1, labelString, labelStyleBlack );
					GUI.Label( string2, labelString, labelStyleWhite);
				}
			}
		}
		
		if( repeatedMessageCounter >= mRepeatedMessageCutoff ){
			string labelString = "Repeated message clamped! x "+mRepeatedMessageCutoff;
			textSize = GUI.skin.GetStyle(string.Empty).CalcSize(new GUIContent(labelString)); 
			
			Rect string1 = new Rect( 10, tOffset, Screen.width-20, textSize.y);
			Rect string2 = new Rect( 11, tOffset+1, Screen.width-29, textSize.y);
			
			tOffset += textSize.y + mLabelSpacing;
			labelStyleWhite.normal.textColor = new Color(0.6f, 1.0f, 1.0f, 1.0f);
			
			GUI.Label( string1, labelString, labelStyleBlack );
			GUI.Label( string2, labelString, labelStyleWhite);
		}
		
		if ( GUI.Button (new Rect(Screen.width-110,60+buttonToggle,100,40), "Close", buttonStyle) )
		{
			if( camerasHiden == true ){
				showCameras();
			}
			// With allowReopen false the component is disabled, which runs OnDisable and
			// unregisters the log callback. Otherwise it only hides, and the tap sequence can
			// reopen it.
			if( allowReopen == true )
			{
				hidingSelf = true;
			} else
			{
				enabled = false;
			}
		}
		
		if ( GUI.Button (new Rect(Screen.width-220,60+buttonToggle,100,40), "Clear", buttonStyle) )
		{
			stringTypes.Clear();
			visibleStrings.Clear();
			stackTraces.Clear();
			// lastMessage is kept, so the next identical message is counted as repeat 1 rather
			// than a fresh message.
			repeatedMessageCounter = 0;
			targetingMessage = false;
		}
		
		if ( GUI.Button (new Rect(Screen.width-430,60+buttonToggle,200,40), "Move", buttonStyle) )
		{
			buttonToggle = (buttonToggle == 288) ? 0 : 288;
		}
		
		if( camerasHiden == true ){
			if ( GUI.Button (new Rect(Screen.width-330,120+buttonToggle,150,40), "Unhide", buttonStyle) )
			{
				showCameras();
			}		
		} else {
			if ( GUI.Button (new Rect(Screen.width-330,120+buttonToggle,150,40), "Hide Cam", buttonStyle) )
			{
				hideCameras();
			}					
		}
		
		if ( GUI.Button (new Rect(Screen.width-160,120+buttonToggle,150,40), "Screenie", buttonStyle) )
		{
			StartCoroutine(doScreenie());
		}
		

		if ( GUI.Button (new Rect(Screen.width-220,180+buttonToggle,210,40), "CARSTUFF", buttonStyle) )
		{
			// Looks up an object named "Manager" and sends it "openDebug"; GameObject.Find returns
			// null when no such object exists.
			GameObject obj = GameObject.Find("Manager");
			obj.SendMessage("openDebug");
		}
	}
	
	/// <summary>
	/// Waits for end of frame so ReadPixels copies the finished frame, and destroys the previous
	/// texture first so only one capture texture is held. The file name uses a random four-decimal
	/// value, so names can repeat.
	/// </summary>
	IEnumerator doScreenie()
	{
		yield return new WaitForEndOfFrame();
		if (lastScreenieTexture != null)
			Destroy(lastScreenieTexture);
		lastScreenieTexture = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		lastScreenieTexture.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		lastScreenieTexture.Apply();
		byte[] bytesies = lastScreenieTexture.EncodeToPNG();
		Directory.CreateDirectory("/mnt/sdcard/DCIM/Images");
		File.WriteAllBytes ("/mnt/sdcard/DCIM/Images/DebugLogger_"+Random.value.ToString("F4")+".png", bytesies);
		Debug.Log("Screenie Attempted...");
	}
	
	/// <summary>
	/// Replaces the remembered list on each call. Cameras that are already inactive are not
	/// returned by FindObjectsOfType, so they are not reactivated later.
	/// </summary>
	void hideCameras(){
		Camera[] cameras = Object.FindObjectsOfType<Camera>();
		
		hiddenCameras = new List<Camera>();
		
		foreach( Camera cam in cameras )
		{
			hiddenCameras.Add( cam );
			cam.gameObject.SetActive(false);
		}
		
		camerasHiden = true;
	}
	
	void showCameras(){
		if( camerasHiden == true ){
			foreach( Camera cam in hiddenCameras )
			{
				// Skips cameras destroyed while hidden.
				if (cam!=null)
				{
					cam.gameObject.SetActive(true);
				}
			}
		}
		
		camerasHiden = false;
	}
}
