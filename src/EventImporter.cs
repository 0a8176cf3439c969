/*
 * Editor tool that plots text assets of CrashLogger-style lines, each "||[[...]]" followed by a
 * comma and a count, in the scene. process clears earlier output, then builds one root session
 * object named by importer and format, with one child per asset. By default each child shows its
 * parsed positions as particles from a MeshParticleEmitter, tiled by format. With verboseDebug or
 * forceVectors, each line instead becomes a stretched vector object under that child, later merged
 * by CombineChildren. The ALL menu entries run process or clear on every importer found in the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;



	[ExecuteInEditMode]
	public class EventImporter : MonoBehaviour
	{
		public List<TextAsset> myAssets;
		/// <summary>
		/// Sets the field count each line must have, the particle uv tile and the vector colour.
		/// </summary>
		public enum ImportFormat
		{
			PlayerRestoredNormal,
			PlayerRestoredFlipped,
			PlayerCrashed,
		}
		public ImportFormat myFormat = ImportFormat.PlayerCrashed;
		
		public bool verboseDebug;
		public bool forceVectors;
		public Material blobMaterial;
		public Mesh vectorMesh;
		
		/// <summary>
		/// The current* fields are set by processFile and read by processLines and addVector, so
		/// those two only work inside a processFile call.
		/// </summary>
		private Transform sessionDataTransform;
		private GameObject currentMeshObject;
		private ParticleEmitter currentEmitterObject;
		private ParticleRenderer currentRendererObject;
		private List<Vector3> currentPointsList;
		/// <summary>
		/// Holds every per-asset object made so far; clearLastData destroys them.
		/// </summary>
		private List<GameObject> outputMeshes = new List<GameObject>();
		
		/// <summary>
		/// One child object per importer and format, so importers can coexist and clearLastData
		/// can find its own leftover object by name.
		/// </summary>
		private string CHILD_NAME { get { return "importer_child_data_" + name + "_" + myFormat.ToString(); }}
		
		
		[ContextMenu("ProcessData(ALL)")]
		public void processAll()
		{
			// Each importer found clears and rebuilds only its own output.
			EventImporter[] allImporters = GameObject.FindObjectsOfType(typeof( EventImporter )) as EventImporter[];
			foreach (EventImporter importer in allImporters)
			{
				importer.process();
			}
		}
		
		[ContextMenu("ClearData(ALL)")]
		public void clearAll()
		{
			EventImporter[] allImporters = GameObject.FindObjectsOfType(typeof( EventImporter )) as EventImporter[];
			foreach (EventImporter importer in allImporters)
			{
				importer.clearStuff();
			}
		}
		
		[ContextMenu("ClearWithoutUndo")]
		public void clearStuff()
		{
			clearLastData();
		}
		
		[ContextMenu("ProcessData")]
		public void process()
		{
			// With no assets it returns before clearing, so earlier output stays in the scene.
			if (myAssets == null || myAssets.Count == 0)
			{
				Debug.Log("EventImporter.CS - Nothing to parse!");
				return;
			}
			
			
			clearLastData();
			
			
			// The session object has no parent, so clearLastData can also find a leftover one by
			// name at the root.
			GameObject sessionDataObject = new GameObject(CHILD_NAME);
			sessionDataTransform = sessionDataObject.transform;
			sessionDataTransform.position = Vector3.zero;
			sessionDataTransform.rotation = Quaternion.identity;
			sessionDataTransform.gameObject.layer = gameObject.layer;
			
			for (int i = 0; i < myAssets.Count;i++)
			{
				processFile(myAssets[i]);
			}
		}
		
		
		public void processFile(TextAsset inAsset)
		{
			// The cube primitive supplies the MeshFilter and renderer the particle path replaces
			// and hides.
			currentMeshObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			currentMeshObject.name = "Mesh Object " + inAsset.name;
			currentPointsList = new List<Vector3>();
			
						
			outputMeshes.Add(currentMeshObject);
			currentMeshObject.transform.parent = sessionDataTransform;
			currentMeshObject.transform.position = Vector3.zero;
			currentMeshObject.transform.localEulerAngles = Vector3.zero;
			
			currentRendererObject = currentMeshObject.AddComponent<ParticleRenderer>();
			currentEmitterObject = (ParticleEmitter)currentMeshObject.AddComponent("MeshParticleEmitter");
			
			
			// Splitting on '\n' alone leaves any '\r' at the end of the count field, which is only
			// logged.
			string[] split = inAsset.text.Split("\n"[0]);
			
			
			string assetName = inAsset.name;
			Debug.Log("File: " + assetName);
			
			if (verboseDebug)
				Debug.Log("num strings " + split.Length);
			if (verboseDebug)
				Debug.Log("first string " + split[0]);
			if (verboseDebug && split.Length > 1)
				Debug.Log("second string " + split[1]);
			
			processLines(split, assetName);
			
			// In verbose or vector mode processLines fills children through addVector and
			// currentPointsList stays empty.
			if (!verboseDebug && !forceVectors)
			{
				
				Mesh meshComponent = new Mesh();
				int[] newIndicies = new int[currentPointsList.Count];
				Color[] newColours = new Color[currentPointsList.Count];
				
				for (int q = 0; q < currentPointsList.Count; q++)
				{
					newIndicies[q] = q;
					newColours[q] = new Color(Random.Range(0.2f,0.8f),Random.Range(0.2f,0.8f),Random.Range(0.2f,0.8f));
				}
				
				// The mesh holds only the points as vertices, giving the emitter spawn positions
				// that the copy below overwrites.
				meshComponent.vertices = currentPointsList.ToArray();
				
				meshComponent.name = "Mesh_" + inAsset.name;
				
				currentMeshObject.GetComponent<MeshFilter>().mesh = meshComponent;
				currentMeshObject.renderer.enabled = false;
				
				currentRendererObject.material = blobMaterial;
				
				// Equal min and max emission with size 1 ask for exactly one unit-sized particle
				// per point.
				currentEmitterObject.maxEmission = currentPointsList.Count;
				currentEmitterObject.minEmission = currentPointsList.Count;
				currentEmitterObject.minSize = 1f;
				currentEmitterObject.maxSize = 1f;
				currentEmitterObject.enabled = true;
				currentEmitterObject.emit = true;
				currentEmitterObject.Emit(currentPointsList.Count);
				
								
				Debug.Log("CPC " + currentPointsList.Count);
				Debug.Log("CPC " + currentEmitterObject.particles.Length);
				
				// Emission stops after the single burst; the particle array is copied, each point
				// is written into the matching index, and the array is assigned back.
				currentEmitterObject.emit = false;
				Particle[] parts = currentEmitterObject.particles;
				for (int q = 0; q < currentPointsList.Count; q++)
				{
					parts[q].position = currentPointsList[q];
				}
				
				currentEmitterObject.particles = parts;
				
				// Every particle of one asset gets the same quarter of the texture: (0,0.5) for
				// restored normal, (0.5,0.5) for flipped, (0,0) for crashed.
				Rect[] maps = new Rect[parts.Length];
				for (int q = 0; q < parts.Length; q++)
				{
					float xPos = 0f;
					float yPos = 0f;
					switch (myFormat)
					{
					case ImportFormat.PlayerRestoredNormal:
							xPos = 0f;
							yPos = 0.5f;
							break;
						case ImportFormat.PlayerRestoredFlipped:
							xPos = 0.5f;
							yPos = 0.5f;
							break;
						case ImportFormat.PlayerCrashed:
							xPos = 0f;
							yPos = 0f;
							break;
					}
					maps[q] = new Rect(xPos,yPos,0.5f,0.5f);
				}
				currentRendererObject.uvTiles = maps;
			} else {
				// Vector mode merges the child vector objects made by addVector.
				CombineChildren comChildren = currentMeshObject.gameObject.AddComponent<CombineChildren>();
				comChildren.Combine();
			}
		}
		
		public void processLines(string[] splitString, string inLabel)
		{
			
			int maxLength = splitString.Length;
			if (maxLength == 0)
			{
				Debug.Log("File " + inLabel + " is empty. Oh no");
				return;
			}
			// Verbose mode reads only the first 20 lines to keep the log short.
			if (verboseDebug && maxLength > 20)
			{
				maxLength = 20;
			}
			for (int i = 0; i < maxLength; i++)
			{
				// Only lines starting with "||[[" are read; headers and blank lines are skipped
				// silently.
				if ( splitString[i].IndexOf("||[[") == 0 )
				{
					// starts off with a special code, so accept it
					
					string[] freqAndVector = splitString[i].Split(","[0]);
					string frequency = freqAndVector[1];
					if (verboseDebug)
						Debug.Log("Frequency:  " + frequency);
					
					string vectorInfo = freqAndVector[0];
					if (verboseDebug)
						Debug.Log("Data: " + vectorInfo);
					
					// "||[[1.00||2.00||3.00||0.00||1.00||0.00||25.00||]]" becomes
					// "|1.00|2.00|3.00|0.00|1.00|0.00|25.00|", which splits into 9 values with
					// empty first and last entries; a restore line gives 11.
					vectorInfo = vectorInfo.Replace("[[", string.Empty);
					vectorInfo = vectorInfo.Replace("]]", string.Empty);
					vectorInfo = vectorInfo.Replace("||","|");
					
					if (verboseDebug)
						Debug.Log("AfterData: " + vectorInfo);
					
					string[] values = vectorInfo.Split("|"[0]);
					
					// && binds tighter than ||, so this reads as a crash line not holding 9
					// values, or any other format not holding 11.
					if ( myFormat == ImportFormat.PlayerCrashed && values.Length != 9 || myFormat != ImportFormat.PlayerCrashed && values.Length != 11)
					{
						Debug.Log("Invalid line: " + i + " length is " + values.Length);
						if (verboseDebug)
						{
							for (int ff = 0; ff < values.Length; ff++)
							{
								Debug.Log("Floatie: " + ff + " == " + values[ff]);
							}
						}
					} else {
						float xPosition = 0f;
						float yPosition = 0f;
						float zPosition = 0f;
						
						float hitNormalX = 0f;
						float hitNormalY = 0f;
						float hitNormalZ = 0f;
						
						float upX = 0f;
						float upY = 0f;
						float upZ = 0f;
						
						float magnitude = 0f;
						
						if (myFormat == ImportFormat.PlayerCrashed)
						{
							// Values 1-3 are position, 4-6 forward, 7 magnitude; slot 0 and the
							// last slot are the empty ends.
							bool success1 = float.TryParse(values[1],out xPosition);
							bool success2 = float.TryParse(values[2],out yPosition);
							bool success3 = float.TryParse(values[3],out zPosition);
							bool success4 = float.TryParse(values[4],out hitNormalX);
							bool success5 = float.TryParse(values[5],out hitNormalY);
							bool success6 = float.TryParse(values[6],out hitNormalZ);
							bool success7 = float.TryParse(values[7],out magnitude);
							
							if (success1 && success2 && success3 && success4 && success5 && success6 && success7)
							{
								if(verboseDebug ||forceVectors)
								{
									addVector( new Vector3(xPosition,yPosition,zPosition), new Vector3(hitNormalX,hitNormalY,hitNormalZ),magnitude,myFormat);
								}
								else
								{
									currentPointsList.Add(new Vector3(xPosition,yPosition,zPosition));
								}
								// continue skips the parse-failure log; a line with any field that
								// fails to parse falls through to it.
								continue;
							}
							
						} else {
							// Values 1-3 are position, 4-6 forward and 7-9 up, and all nine must
							// parse for the line to count.
							bool success1 = float.TryParse(values[1],out xPosition);
							bool success2 = float.TryParse(values[2],out yPosition);
							bool success3 = float.TryParse(values[3],out zPosition);
							bool success4 = float.TryParse(values[4],out hitNormalX);
							bool success5 = float.TryParse(values[5],out hitNormalY);
							bool success6 = float.TryParse(values[6],out hitNormalZ);
							bool success7 = float.TryParse(values[7],out upX);
							bool success8 = float.TryParse(values[8],out upY);
							bool success9 = float.TryParse(values[9],out upZ);
							// Restores are drawn 1 unit long, as CrashLogger draws them.
							magnitude = 1f;
							
							if (success1 && success2 && success3 && success4 && success5 && success6 && success7 && success8 && success9)
							{
								if(verboseDebug ||forceVectors)
								{
									addVector( new Vector3(xPosition,yPosition,zPosition), new Vector3(hitNormalX,hitNormalY,hitNormalZ),magnitude,myFormat );
								}
								else
								{
									currentPointsList.Add(new Vector3(xPosition,yPosition,zPosition));
								}
								continue;
							}
						}
						Debug.Log("Couldn't parse line " + i );
					}
				}
			}
		}
		
		
		/// <summary>
		/// Holds the last vector object made, so later calls clone it instead of building a new
		/// primitive; it reads as null once clearLastData destroys it.
		/// </summary>
		private GameObject lastCube;
		public void addVector(Vector3 worldPosition, Vector3 forward, float inMag, ImportFormat inFormat)
		{
		
			GameObject go = null;
			if (lastCube != null)
			{
				go = (GameObject) GameObject.Instantiate(lastCube);
			} else {
				go = GameObject.CreatePrimitive(PrimitiveType.Cube);
			}
			
			lastCube = go;
			
			// The placement is the same as in CrashLogger.debugPosition, so imported vectors line
			// up with in-game debug cubes: length inMag along forward, shifted back half that,
			// then forward one unit.
			go.GetComponent<MeshFilter>().sharedMesh = vectorMesh;
			go.transform.parent = currentMeshObject.transform;
			go.transform.position = worldPosition;
			go.transform.forward = forward;
			go.transform.localScale = new Vector3(0.1f,0.1f,inMag);
			go.transform.position = go.transform.position - (go.transform.forward * inMag * 0.5f);
			go.transform.position = go.transform.position + go.transform.forward;
			// Colours match CrashLogger: pink for restored normal, blue for flipped, green for
			// crashes.
			switch(inFormat)
			{
				default:
					go.renderer.sharedMaterial = pinkMaterial;
					break;
				case ImportFormat.PlayerRestoredFlipped:
					go.renderer.sharedMaterial = blueMaterial;
					break;
				case ImportFormat.PlayerCrashed:
					go.renderer.sharedMaterial = greenMaterial;
					break;
			}
			// Only a fresh primitive has a collider; clones of lastCube were made after it was
			// removed.
			if (go.collider)
			{
				go.collider.enabled = false;
				// DestroyImmediate is used because Destroy is not allowed in edit mode.
				DestroyImmediate(go.collider);
			}
		}
		
		static private Material _pinkMaterial;
		static private Material pinkMaterial
		{
			get
			{
				if (_pinkMaterial == null)
				{
					// Unlike CrashLogger, these materials use the "EventImporter/SolidColour"
					// shader, built once and shared.
					_pinkMaterial = new Material(Shader.Find("EventImporter/SolidColour"));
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
					_blueMaterial = new Material(Shader.Find("EventImporter/SolidColour"));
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
					_greenMaterial = new Material(Shader.Find("EventImporter/SolidColour"));
					_greenMaterial.color = new Color(0.42f,0.8f,0.42f);
				}
				return _greenMaterial;
			}
		}
		
		private void clearLastData()
		{
			System.GC.Collect();
			// Destroys the per-asset objects newest first, then the session object this instance
			// still references.
			for (int i = outputMeshes.Count -1 ; i >= 0; i--) {
				DestroyImmediate(outputMeshes[i]);
			}
			if (sessionDataTransform != null)
			{
				DestroyImmediate(sessionDataTransform.gameObject);
			}
			
			// The name search catches a session object this instance no longer references; the
			// name includes myFormat, so one made under another format is not matched.
			GameObject oldSessionObj = GameObject.Find(CHILD_NAME);
			if (oldSessionObj != null)
				DestroyImmediate(oldSessionObj);
		}
		
	}
