/*
 * Drives the camera's field of view and distance-based renderer culling. Assigning currentCamera
 * records its field of view as the default and 20 degrees above it as the boost value; Update
 * eases toward the boost value while the player's boostTime is positive. FixedUpdate enables or
 * disables registered renderers by distance, checking each one once every ten fixed steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamEffects : MonoBehaviour {
	public static CamEffects self;

	public float FOVTime = 1;
	static float defaultFOV = 50;
	static float FOVMax = 20;
    static float targetFOV = 50;

	public static Camera _currentCamera;

	public bool doCull = true;

	public static List<Renderer> drawies = new List<Renderer>();

    float maxDist = 40000;


	public static Camera currentCamera{
		get {
			return _currentCamera;
		}
		set {
			defaultFOV = value.fieldOfView;
			FOVMax = defaultFOV + 20;
			_currentCamera = value;
			setDrawDistance();
		}
	}


    static void clearLODList()
    {
        for (int i = 0; i < drawies.Count; i++)
        {
            drawies[i] = null;
        }
        drawies = new List<Renderer>();
    }

	public static void registerObject(Renderer inRend){
		if(drawies.IndexOf(inRend) > -1){
			Debug.Log("LOD dupe:");
            Debug.Log(inRend.gameObject);
		}
		drawies.Add(inRend);
	}
    void Awake()
    {
        clearLODList();
    }

    void Start()
    {
        self = this;
		currentCamera = camera;
		Billboarder.currentCamera = camera;

    }

	int tickCounter = 0;
	void FixedUpdate(){
		for(int i = 0; i < drawies.Count; i++){

			//	Speed up runtime, check only every x frames per asset
			if(i % 10 == tickCounter) {
	
				if(drawies[i] != null){
					float dist = (drawies[i].transform.position - transform.position).sqrMagnitude;
					// maxDist is compared against a squared distance, so 40000 means 200 units.
					if(dist < maxDist){
						drawies[i].enabled = true;
					}else{
						drawies[i].enabled = false;
					}
				}
				else {
					if(i < drawies.Count)
						drawies.RemoveAt(i);
				}
			}
		}

		tickCounter++;
		if(tickCounter >= 10)
			tickCounter = 0;
    }


	public static void setDrawDistance(){
		if(self != null)
        {
            float[] distances = new float[32];

            // Holds 32 zeros, one per layer; a zero layer cull distance makes Unity use the
            // camera's far clip plane.
            currentCamera.layerCullDistances = distances;
        }
	}



    void Update()
    {
        if (currentCamera != null)
        {
            if (Motorcycle_Controller.self != null && GameManager.Instance != null && GameManager.Instance.playerInGame)
            {
                if (Motorcycle_Controller.self.boostTime > 0)
                {
                    targetFOV = FOVMax;
                }
                else
                {
                    targetFOV = defaultFOV;
                }
                
                // Each frame closes a FOVTime * deltaTime share of the gap, e.g. at FOVTime 1 and
                // 60 frames per second, about a sixtieth of the remaining 20 degrees.
                currentCamera.fieldOfView += (targetFOV - currentCamera.fieldOfView) * Time.deltaTime * FOVTime;
            }
            else
            {
                // Outside play the view snaps to the default without easing.
                currentCamera.fieldOfView = defaultFOV;
            }
        }
    }
}
