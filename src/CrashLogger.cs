/*
 * Reports crash and restore events to GoogleAnalytics as an event name plus a '||'-separated
 * vector payload. Each kind has its own cooldown, and crashes also need a minimum magnitude.
 * Options add console logs and coloured debug cubes at each reported event. A lazily created
 * singleton that persists across scenes holds the settings and the last-event times that the
 * static entry points read.
 */
using UnityEngine;


public class CrashLogger : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake or by createInstance; the static methods read settings and timers
	/// only through Instance.
	/// </summary>
	private static CrashLogger _instance;
	public bool useDebugLogging;
	public bool useDebugBoxes;
	public float restoreCooldown = 5f;
	public float crashCooldown = 2f;
	public float minCrashMagnitude = 20f;
	
	private float lastRestoreTime;
	private float lastCrashTime;
	
	public static CrashLogger Instance
	{
		get
		{
			// With no instance in the scene one is made on demand, so its settings are the field
			// defaults.
			if ( _instance == null )
			{
				createInstance();
			}
			return _instance;
		}
	}
	
	private void Awake()
	{
		// A later copy only logs a warning and stays alive, but the static methods never use it.
		if ( _instance == null )
		{
			_instance = this;
		} else {
			Debug.Log("CrashLogger: Multiple Instances");
		}
	}
	
	static private void createInstance()
	{
		GameObject go = new GameObject("CrashLogger_Instance");
		go.transform.position = Vector3.zero;
		go.transform.rotation = Quaternion.identity;
		// Persisting keeps the cooldown timers and the debug cubes parented under this object
		// across scene loads.
		DontDestroyOnLoad(go);
		
		_instance = go.AddComponent< CrashLogger >();
	}
	
	static public void registerRestore( int mode,  Vector3 worldPosition, Vector3 forward, Vector3 up, bool isCar = true )
	{
		// With restoreCooldown 5, a restore at t=10 blocks others until t=15; dropped calls don't
		// move the timer, and since it starts at 0, restores in the first 5 seconds are dropped
		// too.
		if (Time.time < Instance.lastRestoreTime + Instance.restoreCooldown)
		{
			return;
		}
		Instance.lastRestoreTime = Time.time;
		
		
		// ||[[434.5919|45.09921|-1749.771||-0.9244129|-0.3747824|0.1083774||0.1619113|-0.6951639|-0.7005184||]]
		// position, forward, up
		string data = "||[[" + worldPosition.x.ToString("F2") + "||" + worldPosition.y.ToString("F2") +"||" + 
					        worldPosition.z.ToString("F2") +"||" + forward.x.ToString("F2") +"||" +
							forward.y.ToString("F2") +"||" + forward.z.ToString("F2") +"||" +
							up.x.ToString("F2") +"||" + up.y.ToString("F2") +"||" +
							up.z.ToString("F2") +"||]]";
		// Orientation comes only from the sign of up.y; exactly 0 counts as flipped.
		bool isRight = (up.y > 0);
		string eventName = (isRight) ? "RestoredNormal" : "RestoredFlipped";
		// A flipped car restore in mode 2 gives "CarRestoredFlipped2".
		eventName = (isCar) ? "Car" + eventName : "Bike" + eventName;
		eventName += mode;
		if ( Instance.useDebugLogging )
		{
			Debug.Log( "|" + eventName + data);
		}
		GoogleAnalytics.Instance.LogEvent(eventName,data ,"" , 0 );
		if ( Instance.useDebugBoxes )
		{
			// Type 0 draws pink for upright and 1 blue for flipped; restore markers are always one
			// unit long.
			debugPosition( worldPosition, up, 1f, isRight ? 0 : 1 );
		}
	}
	
	static public void registerCrash(int mode, Vector3 worldPosition, Vector3 forward, float magnitude )
	{
		// Cooldown is tested before magnitude, and the timer is set only after both pass, so weak
		// impacts are neither logged nor delay the next crash.
		if (Time.time < Instance.lastCrashTime + Instance.crashCooldown)
		{
			return;
		}
		if (magnitude < Instance.minCrashMagnitude)
		{
			return;
		}
		Instance.lastCrashTime = Time.time;
		// ||[[234.5578|45.58888|-1749.777||-0.9171592|-0.2842625|0.2811552||29.73692||]]
		// position, forward, magnitude
		
		string data = "||[[" + worldPosition.x.ToString("F2") + "||" + worldPosition.y.ToString("F2") +"||" + 
					        worldPosition.z.ToString("F2") +"||" + forward.x.ToString("F2") +"||" +
							forward.y.ToString("F2") +"||" + forward.z.ToString("F2") +"||" +
							magnitude.ToString("F2") +"||]]";
		
		// Mode 0 gives "PlayerCrashed0"; the payload carries position, forward and magnitude.
		string eventName = "PlayerCrashed" + mode;
		if ( Instance.useDebugLogging )
		{
			Debug.Log( "|" + eventName + "Mag: " + magnitude + "  "  +  data);
		}
		GoogleAnalytics.Instance.LogEvent(eventName,data ,"" , 0 );
		if ( Instance.useDebugBoxes )
		{
			// Type 2 draws a green cube whose length equals the impact magnitude.
			debugPosition( worldPosition, forward, magnitude, 2 );
		}
	}
	
	/// <summary>
	/// Each material is built once on first use and shared by every debug cube of that colour.
	/// </summary>
	static private Material _pinkMaterial;
	static private Material pinkMaterial
	{
		get
		{
			if (_pinkMaterial == null)
			{
				_pinkMaterial = new Material(Shader.Find("Diffuse"));
				_pinkMaterial.color = new Color(0.8f,0.2f,0.4f);
			}
			return _pinkMaterial;
		}
	}
	
	static private Material _blueMaterial;
	static private Material blueMaterial
	{
		get
		{
			if (_blueMaterial == null)
			{
				_blueMaterial = new Material(Shader.Find("Diffuse"));
				_blueMaterial.color = new Color(0.4f,0.2f,0.8f);
			}
			return _blueMaterial;
		}
	}
	
	static private Material _greenMaterial;
	static private Material greenMaterial
	{
		get
		{
			if (_greenMaterial == null)
			{
				_greenMaterial = new Material(Shader.Find("Diffuse"));
				_greenMaterial.color = new Color(0.42f,0.8f,0.42f);
			}
			return _greenMaterial;
		}
	}
	
	/// <summary>
	/// The cube is stretched to magnitude along forward, moved back half its length, then forward
	/// one unit; for magnitude 4 at the origin facing +z it spans z=-3 to z=1.
	/// </summary>
	static private void debugPosition( Vector3 worldPosition, Vector3 forward, float magnitude, int inType)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		// Parenting to the singleton keeps markers alive with it across scene loads.
		go.transform.parent = Instance.transform;
		go.transform.position = worldPosition;
		go.transform.forward = forward;
		go.transform.localScale = new Vector3(0.1f,0.1f,magnitude);
		go.transform.position = go.transform.position - (go.transform.forward * magnitude * 0.5f);
		go.transform.position = go.transform.position + go.transform.forward;
		switch(inType)
		{
			default:
				go.renderer.sharedMaterial = pinkMaterial;
				break;
			case 1:
				go.renderer.sharedMaterial = blueMaterial;
				break;
			case 2:
				go.renderer.sharedMaterial = greenMaterial;
				break;
		}
		// Disabling the collider keeps the markers out of physics contact.
		go.collider.enabled = false;
	}
}
